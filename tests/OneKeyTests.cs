/*
 * Drives the form's batch configuration runs through a Rig that opens a port, clicks buttons by
 * name, answers dialogs, reads what the form wrote and feeds replies back. The script runs expect
 * the debug-mode line first, then get one OK per line to release the next, and end on the
 * completion text with their flag and timer cleared. Most tests then unplug the port and expect a
 * single send-failure message with the mode flag left cleared. The last test checks the one-line
 * commands that seven buttons build from typed values.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SerialTool.Tests
{
    public class OneKeyTests
    {
        /// <summary>
        /// Every test here starts from an open port with the main center's IP and port filled in.
        /// </summary>
        static Rig OpenRig()
        {
            var rig = new Rig();
            rig.OpenPort();
            rig.Type("textBox_AddrIpA", "localhost");
            rig.Type("textBox_AddrPortA", "5000");
            return rig;
        }

        [Fact]
        public void SetAll_SendsEachScriptLineAfterOk_AndEnds()
        {
            using (var rig = OpenRig())
            {
                // The script the form builds from its fields is fetched first, so each of its
                // lines can be expected on the port in order.
                string script = (string)rig.Call("getAllCmdString", null, null);
                // The confirmation is answered Yes; the debug-mode write is read up to its
                // carriage return, the script lines up to their #.
                rig.Answer(() => rig.Click("button_SetAll"), DialogResult.Yes);
                Assert.Equal("AT*DBGMODE=0#\r", rig.Read("\r"));
                // Each OK answers the previous write, starting with the debug-mode line; an empty
                // item, as after a trailing carriage return, still gets its OK but no read.
                foreach (string line in script.Split('\r'))
                {
                    rig.Reply("OK\r\n");
                    if (line != "")
                        Assert.Equal(line, rig.Read("#"));
                }
                // Pump waits until the receive box ends with the completion text.
                Assert.True(Rig.Pump(() => rig.Text("Receive_TextBox").EndsWith("配置完成\r\n")));
                // Finishing clears the one-key flag and stops the timer that drives the run.
                Assert.False(rig.Get<bool>("g_is_onekey_configure_mode"));
                Assert.False(rig.Get<Timer>("one_key_set_timer").Enabled);

                // With the port gone, a new run must report a send failure and leave the flag
                // cleared.
                rig.Unplug();
                Assert.Contains("发送命令失败!", rig.Answer(() => rig.Click("button_SetAll"), DialogResult.Yes));
                Assert.False(rig.Get<bool>("g_is_onekey_configure_mode"));
            }
        }

        /// <summary>
        /// Without any reply, the one-key timer alone releases the next script line.
        /// </summary>
        [Fact]
        public void OneKeyRun_WithoutReply_TickSendsNextLine()
        {
            using (var rig = OpenRig())
            {
                rig.Answer(() => rig.Click("button_SetAll"), DialogResult.Yes);
                Assert.Equal("AT*DBGMODE=0#\r", rig.Read("\r"));
                // Shortened to 200 ms so ticks, not OK replies, release the WKMODE and GPRSMODE
                // lines.
                rig.Get<Timer>("one_key_set_timer").Interval = 200;
                Assert.Equal("AT*WKMODE=1#", rig.Read("#"));
                Assert.Equal("AT*GPRSMODE=1#", rig.Read("#"));
                rig.Unplug();
                // Pumping for a second after unplugging yields exactly one failure message and a
                // stopped timer, so later ticks do not repeat the error.
                Assert.Equal(new[] { "发送命令失败!" }, rig.Answer(() => Rig.Pump(() => false, 1000)));
                Assert.False(rig.Get<Timer>("one_key_set_timer").Enabled);
            }
        }

        /// <summary>
        /// The script comes from a file picked in the dialog, answered with its path, rather than
        /// from the form's fields.
        /// </summary>
        [Fact]
        public void ParamGetAndSave_SendsChosenScript()
        {
            using (var rig = OpenRig())
            {
                string path = rig.Dir + "/script.txt";
                // Two lines, each ending in a carriage return, so the run sends two script lines
                // after the debug-mode line.
                File.WriteAllText(path, "AT*HBTIME=30#\rAT*DFI=50#\r");
                rig.Answer(() => rig.Click("button_ParamGetAndSave"), path, DialogResult.Yes);
                Assert.Equal("AT*DBGMODE=0#\r", rig.Read("\r"));
                rig.Reply("OK\r\n");
                Assert.Equal("AT*HBTIME=30#", rig.Read("#"));
                rig.Reply("OK\r\n");
                Assert.Equal("AT*DFI=50#", rig.Read("#"));
                rig.Reply("OK\r\n");
                Assert.True(Rig.Pump(() => rig.Text("Receive_TextBox").EndsWith("配置完成\r\n")));

                // A second run answered No, before and after its first line, sends nothing more.
                rig.Answer(() => rig.Click("button_ParamGetAndSave"), path, DialogResult.Yes);
                rig.Answer(() => rig.Click("button_ParamGetAndSave"), path, DialogResult.No);
                // The short interval makes the stop visible: a live run would send its next line
                // on a tick within the 500 ms read.
                rig.Get<Timer>("one_key_set_timer").Interval = 200;
                Assert.Equal("AT*DBGMODE=0#\r", rig.Read("never", 500));
                // A fresh Yes run; one OK releases its first script line right after the
                // debug-mode line.
                rig.Answer(() => rig.Click("button_ParamGetAndSave"), path, DialogResult.Yes);
                rig.Reply("OK\r\n");
                Assert.Equal("AT*DBGMODE=0#\rAT*HBTIME=30#", rig.Read("30#"));
                // Answering No after the first line, then replying OK, must bring nothing further
                // within 300 ms.
                rig.Answer(() => rig.Click("button_ParamGetAndSave"), path, DialogResult.No);
                rig.Reply("OK\r\n");
                Assert.Equal("", rig.Read("never", 300));

                // A run started on an unplugged port reports a failure and leaves the one-key flag
                // cleared.
                rig.Unplug();
                Assert.Contains("发送命令失败!", rig.Answer(() => rig.Click("button_ParamGetAndSave"), path, DialogResult.Yes));
                Assert.False(rig.Get<bool>("g_is_onekey_configure_mode"));
            }
        }

        /// <summary>
        /// Several lines of custom command text go out one per OK, without their line breaks; a
        /// reply of several lines ending in OK counts as one answer, and the last line is sent even
        /// without a trailing break.
        /// </summary>
        [Fact]
        public void CustomBatch_GoesOutLineByLine()
        {
            using (var rig = OpenRig())
            {
                rig.Type("textBox_customCmd", "AT*A=1\r\nAT*B?\r\nAT*C");
                rig.Click("button_sendCustomCmd");
                Assert.Equal("AT*A=1", rig.Read("AT*A=1"));
                rig.Reply("OK\r\n");
                Assert.Equal("AT*B?", rig.Read("AT*B?"));
                rig.Reply("+B: 2\r\nOK\r\n");
                Assert.Equal("AT*C", rig.Read("AT*C"));
                rig.Reply("OK\r\n");
                Assert.True(Rig.Pump(() => rig.Text("Receive_TextBox").EndsWith("配置完成\r\n")));
                // The custom-command flag is cleared at the end, and nothing more goes out.
                Assert.False(rig.Get<bool>("g_is_other_cmd_configure_mode"));
                Assert.Equal("", rig.Read("never", 300));

                rig.Unplug();
                Rig.Pump(() => false, 300);   // the receive timer keeps running
                rig.Type("textBox_customCmd", "AT*A?\r");
                // After unplugging, a single line and a multi-line batch each report exactly one
                // failure.
                Assert.Equal(new[] { "发送命令失败!" }, rig.Answer(() => rig.Click("button_sendCustomCmd")));
                rig.Type("textBox_customCmd", "AT*A=1\r\nAT*B?");
                Assert.Equal(new[] { "发送命令失败!" }, rig.Answer(() => rig.Click("button_sendCustomCmd")));
            }
        }

        /// <summary>
        /// The config-mode button writes twelve plus signs after a Yes; an OK ends the wait,
        /// clearing its flag and stopping its timer.
        /// </summary>
        [Fact]
        public void EnterCfgMode_RepeatsPlusUntilOk()
        {
            using (var rig = OpenRig())
            {
                rig.Answer(() => rig.Click("button_enter_cfgmode"), DialogResult.Yes);
                Assert.Equal("++++++++++++", rig.Read("++++++++++++"));
                rig.Reply("OK\r\n");
                Assert.True(Rig.Pump(() => rig.Text("Receive_TextBox").EndsWith("已进入配置模式\r\n")));
                Assert.False(rig.Get<bool>("g_is_cfg_mode_waiting"));
                Assert.False(rig.Get<Timer>("cfg_mode_timer").Enabled);

                rig.Unplug();
                // A failed write also leaves the wait flag cleared.
                Assert.Contains("发送命令失败!", rig.Answer(() => rig.Click("button_enter_cfgmode"), DialogResult.Yes));
                Assert.False(rig.Get<bool>("g_is_cfg_mode_waiting"));
            }
        }

        /// <summary>
        /// Each click writes one command ending in a carriage return, built from the values set
        /// beforehand.
        /// </summary>
        [Fact]
        public void SevenSetButtons_WriteScriptCommands()
        {
            using (var rig = OpenRig())
            {
                rig.Type("textBox_HBHead", "hb");
                rig.Type("textBox_HBTime", "30");
                rig.Type("textBox_RegHead", "rg");
                // Index 0 of the registration-packet list sends 0.
                rig.Pick("comboBox_bRegPkg", 0);
                rig.Type("textBox_WakenPhNo1", "1");
                rig.Type("textBox_WakenPhNo3", "3");
                // GPS is checked first because its controls stay disabled until the box is ticked.
                rig.Get<CheckBox>("checkBox_GpsEnable").Checked = true;
                rig.Type("textBox_GpsSendTime", "9");
                // The empty second wake number shows as an empty field between the commas; the
                // query button writes with ? and no #.
                string[,] settings = { { "button_SetHBHead", "AT*HBHEAD=hb#\r" }, { "button_SetHBTime", "AT*HBTIME=30#\r" },
                    { "button_SetRegHead", "AT*REGHEAD=rg#\r" }, { "button_SetbRegPkg", "AT*REGPKG=0#\r" },
                    { "button_SetWakenPhno", "AT*WKPN=1,,3#\r" }, { "button_SetGpsCfg", "AT*GPSCFG=1,9#\r" },
                    { "button_GetGpsCfg", "AT*GPSCFG?\r" } };
                for (int i = 0; i < settings.GetLength(0); i++)
                {
                    rig.Click(settings[i, 0]);
                    Assert.Equal(settings[i, 1], rig.Read("\r"));
                }
            }
        }
    }
}
