/*
 * Tests MainForm's parameter scripts and its closed-port guards end to end through Rig. The first
 * test saves a script and checks that validation refuses it with a message box until the required
 * fields are filled, and that the written file then matches the expected command list. The second
 * builds a script from the current fields with getAllCmdString, loads edited and unedited copies
 * through the load button and compares every field, then checks how WKMODE values map to work mode
 * indices. The third clicks each command button with no port open and expects one message and no
 * bytes on the link.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SerialTool.Tests
{
    public class ScriptTests
    {
        [Fact]
        public void SaveAll_WritesScriptBuiltFromForm_AndRefusesMissingFields()
        {
            using (var rig = new Rig())
            {
                string path = rig.Dir + "/saved.txt";
                // Only the validation message is expected, and no file may be written while the
                // main address is empty.
                Assert.Equal(new[] { "主中心地址不能为空!" }, rig.Answer(() => rig.Click("button_SaveAll"), path));
                Assert.False(File.Exists(path));

                rig.Type("textBox_AddrIpA", "127.0.0.1");
                rig.Type("textBox_AddrPortA", "5000");
                rig.Pick("comboBox_WorkMode", 6);   // ALIYUN
                rig.Type("textBox_mqtt_usrname", "u");
                rig.Type("textBox_mqtt_usrpwd", "p");
                // In the expected file only the AT*FOO line survives, keeping its CRLF; the AT*FTP
                // line and the non-AT text are left out.
                rig.Type("textBox_customCmd", "AT*FOO=1\r\nAT*FTP=x\r\nnot a command");
                // With address, port and MQTT user and password filled, validation for mode index
                // 6 stops at the empty textBox_aliyun_key.
                Assert.Equal(new[] { "产品Key不能为空!" }, rig.Answer(() => rig.Click("button_SaveAll"), path));
                Assert.False(File.Exists(path));

                rig.Type("textBox_aliyun_key", "pk");
                Assert.Equal(new[] { "参数脚本保存成功！" }, rig.Answer(() => rig.Click("button_SaveAll"), path));
                // Each generated command ends in '#\r'; index 6 is written as WKMODE=10, which
                // agrees with the load mapping below, where 10 selects index 6.
                Assert.Equal("AT*WKMODE=10#\rAT*GPRSMODE=1#\rAT*DTUID=IMEI#\rAT*PHNO=#\rAT*HBHEAD=$$$#\rAT*HBTIME=60#\r" +
                    "AT*REGHEAD=@@@#\rAT*REGPKG=1#\rAT*DFI=100#\rAT*DATAMD=0#\rAT*DATAID=0#\rAT*HEX2STR=0#\rAT*APN=cmnet,,#\r" +
                    "AT*SERVER1=0,127.0.0.1,5000#\rAT*SERVER2=0,,#\rAT*WKPN=,,#\rAT*HTTPS=0,0,#\rAT*HTTPHD=#\r" +
                    "AT*MQALI=pk,u,p#\rAT*MQTOP=,#\rAT*FOO=1\r\nAT*CHMODE=1#\rAT*UART=9600,8,0,1,0#\rAT*DBGMODE=0#\r",
                    File.ReadAllText(path));
            }
        }

        [Fact]
        public void ScriptLoad_RoundTripsFields_AndMapsWorkModes()
        {
            using (var rig = new Rig())
            {
                // Non-default values are set in many fields, so a load that skips any one of them
                // fails the comparison.
                rig.Pick("comboBox_WorkMode", 6);
                rig.Pick("comboBox_OnlineMode", 0);
                rig.Type("textBox_DtuId", "dtu1");
                rig.Type("textBox_PhonNo", "13800000000");
                rig.Type("textBox_HBTime", "30");
                rig.Pick("comboBox_dataId", 1);
                rig.Type("textBox_APNUserName", "usr");
                rig.Type("textBox_AddrIpA", "localhost");
                rig.Type("textBox_AddrPortA", "5000");
                rig.Type("textBox_AddrPortB", "6000");
                rig.Pick("comboBox_http_type", 1);
                rig.Type("textBox_http_url", "http://host/path");
                rig.Type("textBox_http_head", "h1\r\nh2");
                rig.Type("textBox_aliyun_key", "pk");
                rig.Type("textBox_mqtt_usrname", "u");
                rig.Type("textBox_mqtt_pubtopic", "pub");
                rig.Get<CheckBox>("checkBox_GpsEnable").Checked = true;
                rig.Pick("comboBox_GpsMode", 0);
                rig.Get<CheckBox>("checkBox_WifiEnable").Checked = true;
                rig.Type("textBox_WifiUserName", "name");
                rig.Type("textBox_WifiPwd", "pwd");
                rig.Pick("comboBox_DbgMode", 1);
                rig.Type("comboBox_Baudrate", "115200");
                rig.Pick("comboBox_ParityBits", 2);
                string[] fields = { "comboBox_WorkMode", "comboBox_OnlineMode", "textBox_DtuId", "textBox_PhonNo", "textBox_HBTime",
                    "comboBox_dataId", "textBox_APNUserName", "textBox_AddrIpA", "textBox_AddrPortA", "textBox_AddrPortB",
                    "comboBox_http_type", "textBox_http_url", "textBox_http_head", "textBox_aliyun_key", "textBox_mqtt_usrname",
                    "textBox_mqtt_pubtopic", "checkBox_GpsEnable", "comboBox_GpsMode", "checkBox_WifiEnable", "textBox_WifiUserName",
                    "textBox_WifiPwd", "comboBox_DbgMode", "comboBox_Baudrate", "comboBox_ParityBits" };
                // Texts are captured before any load, with Rig.Text as the converter.
                string[] before = System.Array.ConvertAll(fields, rig.Text);
                // Invoked with two null arguments; the returned script is the source for both
                // loads.
                string script = (string)rig.Call("getAllCmdString", null, null);

                // Loading a copy with only the DTU id changed proves the load writes fields,
                // because untouched fields would still match without it.
                Load(rig, script.Replace("AT*DTUID=dtu1#", "AT*DTUID=other#"));
                Assert.Equal("other", rig.Text("textBox_DtuId"));
                // Reloading the unchanged script must restore every captured text, including the
                // DTU id changed just before.
                Load(rig, script);
                Assert.Equal(before, System.Array.ConvertAll(fields, rig.Text));
                // After loading, the custom command box holds only the AT*WKPN line, now ending in
                // CRLF.
                Assert.Equal("AT*WKPN=,,#\r\n", rig.Text("textBox_customCmd"));

                // Paired arrays: WKMODE 8 to 13 select indices 4 to 9, 17 selects 10, and 2
                // selects 2.
                int[] modes = { 8, 9, 10, 11, 12, 13, 17, 2 }, indices = { 4, 5, 6, 7, 8, 9, 10, 2 };
                for (int i = 0; i < modes.Length; i++)
                {
                    Load(rig, "AT*WKMODE=" + modes[i] + "#\r");
                    Assert.Equal(indices[i], rig.Get<ComboBox>("comboBox_WorkMode").SelectedIndex);
                    // Each script here carries only WKMODE, yet the id box reads IMEI, the same
                    // value the first test's saved script holds when no id is typed.
                    Assert.Equal("IMEI", rig.Text("textBox_DtuId"));
                }
            }
        }

        static void Load(Rig rig, string script)
        {
            string path = rig.Dir + "/load.txt";
            File.WriteAllText(path, script);
            // The file dialog gets the path, the next dialog gets Yes, and any later message box
            // gets OK.
            rig.Answer(() => rig.Click("button_ParamScriptLoad"), path, DialogResult.Yes);
        }

        [Fact]
        public void CommandButtons_WithPortClosed_AskToOpenPort_AndWriteNothing()
        {
            using (var rig = new Rig())
            {
                // PerformClick does nothing on a disabled button, so the two enable boxes are
                // checked first to let these clicks reach the port check.
                Assert.False(rig.Get<Button>("button_SetGpsCfg").Enabled);
                Assert.False(rig.Get<Button>("button_WifiSearch").Enabled);
                rig.Get<CheckBox>("checkBox_GpsEnable").Checked = true;
                rig.Get<CheckBox>("checkBox_WifiEnable").Checked = true;
                string[] buttons = { "Send_Button", "button_GetCreg", "button_GetGpsInfo", "button_GetSimState", "button_GetNetType",
                    "button_getICCID", "button_getDtuState", "button_getDtuInfo", "button_getImei", "button_SetChMode", "button_GetChMode",
                    "button_SetDataMd", "button_GetDataMd", "button_setDataId", "button_getDataId", "button_set_hex2str",
                    "button_get_hex2str", "button_SetHttps", "button_qryHttps", "button_SetHttpHead", "button_QryHttpHead",
                    "button_setMqttUser", "button_qryMqttUser", "button_setMqttTopic", "button_qryMqttTopic", "button_WifiSet",
                    "button_WifiQuery", "button_WifiSearch", "button_SetHBHead", "button_SetHBTime", "button_SetRegHead",
                    "button_SetbRegPkg", "button_SetWakenPhno", "button_SetGpsCfg", "button_GetGpsCfg", "button_DtuRestart",
                    "button_DtuReset", "button_SendSms", "button_SetAll", "button_sendCustomCmd",
                    "button_ParamGetAndSave" };
                foreach (string button in buttons)
                {
                    // Each click must raise exactly one message box, with the expected text, and
                    // no other message.
                    Assert.Equal(new[] { "请先打开串口!" }, rig.Answer(() => rig.Click(button)));
                }
                // A marker that is never written makes Read wait the full 300 ms and return
                // everything collected, which must be empty.
                Assert.Equal("", rig.Read("never", 300));
            }
        }
    }
}
