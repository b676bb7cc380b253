/*
 * Exercises the PC-port side of the form: opening and closing the port, plain and hex sends with
 * the byte counter, the receive box and log save, and the query and set buttons with the exact
 * text each writes. Each test builds a Rig, acts on controls by name and reads the port up to a
 * marker, comparing what arrived. Tests that expect a refusal check the message text returned from
 * answering the dialog, and sometimes that nothing reached the port.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SerialTool.Tests
{
    public class PortTests
    {
        [Fact]
        public void OpenSendReceive_ThroughButtonAndTimer()
        {
            using (var rig = new Rig())
            {
                // A port path that does not exist makes opening fail with a message and leaves the
                // button caption unchanged.
                rig.Type("PortName_ComboBox", rig.Dir + "/missing");
                Assert.Equal(new[] { "串口打开失败!" }, rig.Answer(() => rig.Click("OpenClose_Button")));
                Assert.Equal("打开串口", rig.Text("OpenClose_Button"));

                // A successful open switches the button to the close caption.
                rig.OpenPort();
                Assert.Equal("关闭串口", rig.Text("OpenClose_Button"));
                rig.Type("SendString_TextBox", "hello");
                rig.Click("Send_Button");
                Assert.Equal("hello", rig.Read("hello"));
                // The reply appears in the receive box exactly as sent once Pump has let the
                // receive timer run.
                rig.Reply("+IMEI: 1\r\nOK\r\n");
                Assert.True(Rig.Pump(() => rig.Text("Receive_TextBox") == "+IMEI: 1\r\nOK\r\n"));

                string log = rig.Dir + "/log.txt";
                // The save dialog is answered with the log path; the file must hold exactly the
                // receive box text.
                rig.Answer(() => rig.Click("button_savelog"), log);
                Assert.Equal("+IMEI: 1\r\nOK\r\n", File.ReadAllText(log));

                var box = rig.Get<TextBox>("SendString_TextBox");
                // OnKeyDown is protected, so it is invoked by reflection; Ctrl+A must select all
                // five characters of hello.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.Control | Keys.A) });
                Assert.Equal(5, box.SelectionLength);

                // Closing restores the open caption and stops the receive timer.
                rig.Click("OpenClose_Button");
                Assert.Equal("打开串口", rig.Text("OpenClose_Button"));
                Assert.False(rig.Get<Timer>("receive_timer").Enabled);
            }
        }

        /// <summary>
        /// Hex text is split on spaces, runs of spaces included, and case does not matter: 41 0d FF
        /// gives A, carriage return and byte 255, so the counter reads 3.
        /// </summary>
        [Fact]
        public void HexSend_WritesBytes_AndCounts()
        {
            using (var rig = new Rig())
            {
                rig.OpenPort();
                rig.Type("SendString_TextBox", "text");
                rig.Get<CheckBox>("HexSend_CheckBox").Checked = true;
                rig.Type("SendHex_TextBox", "41 0d  FF");
                rig.Click("Send_Button");
                Assert.Equal("A\r\u00ff", rig.Read("\u00ff"));
                Assert.Equal("3", rig.Text("SendCount_Label"));
                rig.Get<CheckBox>("HexSend_CheckBox").Checked = false;
                // Unchecking sends the plain text instead, and the counter adds its four bytes: 3
                // + 4 = 7.
                rig.Click("Send_Button");
                Assert.Equal("text", rig.Read("text"));
                Assert.Equal("7", rig.Text("SendCount_Label"));

                rig.Get<CheckBox>("HexSend_CheckBox").Checked = true;
                // 4G is not hex, so the send fails with a message and the counter stays at 7.
                rig.Type("SendHex_TextBox", "4G");
                Assert.Equal(new[] { "发送命令失败!" }, rig.Answer(() => rig.Click("Send_Button")));
                Assert.Equal("7", rig.Text("SendCount_Label"));
                // Clear empties only the hex box; the plain text stays.
                rig.Click("button_SendClear");
                Assert.Equal("", rig.Text("SendHex_TextBox"));
                Assert.Equal("text", rig.Text("SendString_TextBox"));
            }
        }

        [Fact]
        public void QueryButtons_WriteTheirQueries()
        {
            using (var rig = new Rig())
            {
                rig.OpenPort();
                // WiFi is checked so its query and search buttons are enabled.
                rig.Get<CheckBox>("checkBox_WifiEnable").Checked = true;
                string[,] queries = { { "button_GetCreg", "AT*REG?\r" }, { "button_GetGpsInfo", "AT*GPSINFO?\r" },
                    { "button_GetSimState", "AT*CPIN?\r" }, { "button_GetNetType", "AT*CNWK?\r" }, { "button_getICCID", "AT*ICCID?\r" },
                    { "button_getDtuState", "AT*DSTATE?\r" }, { "button_getDtuInfo", "AT*INFO?\r" }, { "button_getImei", "AT*IMEI?\r" },
                    { "button_GetChMode", "AT*CHMODE?\r" }, { "button_GetDataMd", "AT*DATAMD?\r" }, { "button_getDataId", "AT*DATAID?\r" },
                    { "button_get_hex2str", "AT*HEX2STR?\r" }, { "button_qryHttps", "AT*HTTPS?\r" },
                    { "button_QryHttpHead", "AT*HTTPHD?\r" }, { "button_qryMqttUser", "AT*MQUSR?\r" },
                    { "button_qryMqttTopic", "AT*MQTOP?\r" }, { "button_WifiQuery", "AT*WSET?\r" },
                    { "button_WifiSearch", "AT*WSCAN?\r" } };
                for (int i = 0; i < queries.GetLength(0); i++)
                {
                    rig.Click(queries[i, 0]);
                    Assert.Equal(queries[i, 1], rig.Read("\r"));
                }
                // Index 6 is the ALIYUN work mode; the MQTT user query then asks MQALI instead of
                // MQUSR.
                rig.Pick("comboBox_WorkMode", 6);
                rig.Click("button_qryMqttUser");
                Assert.Equal("AT*MQALI?\r", rig.Read("\r"));
            }
        }

        [Fact]
        public void SetButtons_WriteTheirSettings()
        {
            using (var rig = new Rig())
            {
                rig.OpenPort();
                rig.Pick("comboBox_ch_mode", 0);
                rig.Pick("comboBox_DataMd", 1);
                rig.Pick("comboBox_http_type", 1);
                rig.Type("textBox_http_url", "http://host/a");
                rig.Type("textBox_http_head", "h1");
                rig.Type("textBox_mqtt_usrname", "u");
                rig.Type("textBox_mqtt_usrpwd", "p");
                rig.Type("textBox_mqtt_subtopic", "s");
                rig.Type("textBox_mqtt_pubtopic", "t");
                rig.Get<CheckBox>("checkBox_WifiEnable").Checked = true;
                rig.Type("textBox_WifiUserName", "name");
                rig.Type("textBox_WifiPwd", "pwd");
                // HTTPS writes the picked type 1, the default output head 0, then the URL; DATAID
                // and HEX2STR send their default index 0.
                string[,] settings = { { "button_SetChMode", "AT*CHMODE=0#\r" }, { "button_SetDataMd", "AT*DATAMD=1#\r" },
                    { "button_setDataId", "AT*DATAID=0#\r" }, { "button_set_hex2str", "AT*HEX2STR=0#\r" },
                    { "button_SetHttps", "AT*HTTPS=1,0,http://host/a#\r" }, { "button_SetHttpHead", "AT*HTTPHD=h1#\r" },
                    { "button_setMqttUser", "AT*MQUSR=u,p#\r" }, { "button_setMqttTopic", "AT*MQTOP=s,t#\r" },
                    { "button_WifiSet", "AT*WSET=name,pwd#\r" }, { "button_DtuRestart", "AT*RESTART#\r" } };
                for (int i = 0; i < settings.GetLength(0); i++)
                {
                    rig.Click(settings[i, 0]);
                    Assert.Equal(settings[i, 1], rig.Read("\r"));
                }

                rig.Pick("comboBox_WorkMode", 5);   // MQTT
                rig.Click("button_setMqttUser");
                Assert.Equal("AT*MQUSR=u,p#\r", rig.Read("\r"));
                rig.Pick("comboBox_WorkMode", 6);   // ALIYUN without a key: message, nothing sent
                Assert.Equal(new[] { "产品Key不能为空!" }, rig.Answer(() => rig.Click("button_setMqttUser")));
                // With a key, the ALIYUN command carries key, user and password in that order.
                rig.Type("textBox_aliyun_key", "pk");
                rig.Click("button_setMqttUser");
                Assert.Equal("AT*MQALI=pk,u,p#\r", rig.Read("\r"));

                // The password dialog is answered with 1234, which goes into the reset command.
                rig.Answer(() => rig.Click("button_DtuReset"), "1234");
                Assert.Equal("AT*RESET=1234#\r", rig.Read("\r"));

                rig.Type("textBox_SmsPhNo", "10086");
                rig.Type("textBox_SendSmsData", "hi");
                // An SMS has no trailing carriage return, so the read stops at the text itself.
                rig.Click("button_SendSms");
                Assert.Equal("AT*MSGS=10086,0,2,hi", rig.Read("hi"));
                rig.Pick("comboBox_SmsType", 1);
                rig.Type("textBox_SendSmsData", "中");
                rig.Click("button_SendSms");
                // In UTF-16BE the character 中 is the bytes 0x4E and 0x2D, which read back as N-.
                Assert.Equal("AT*MSGS=10086,1,1,N-", rig.Read("N-"));
                rig.Pick("comboBox_SmsType", 2);
                // Type 2 is refused with a message and nothing reaches the port.
                Assert.Equal(new[] { "Not support!" }, rig.Answer(() => rig.Click("button_SendSms")));
                Assert.Equal("", rig.Read("never", 300));
            }
        }
    }
}
