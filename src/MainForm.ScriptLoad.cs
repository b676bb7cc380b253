/*
 * Handles the main form's buttons that talk to the device over the serial port, and loads a text
 * script of AT* commands into the parameter configuration controls. Each single-command button
 * follows one pattern: if serialPort is closed it only prompts to open it, otherwise it encodes a
 * fixed or built command with Encoding.Default, writes it, and shows a failure dialog if the write
 * throws. The script loader first resets every configuration control to a default. It then reads
 * the file line by line, filling controls from recognised commands and copying other AT* lines
 * into textBox_customCmd. The custom-command sender either writes the box's text at once or, for
 * several commands, saves them to a temp file, reopens that file into the form's shared sr and
 * line fields, and sends only the first line while setting the two g_is_* flags.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.Text;

namespace 串口调试工具
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Writes the fixed query "AT*WSCAN?\r" when the port is open; with the port closed nothing
        /// is sent and the user is only asked to open it.
        /// </summary>
        private void button_WifiSearch_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen == false)
            {
                ShowDlgOpenSerialPort();
            }
            else
            {
                try
                {
                    // Query commands end in "?\r" and carry no '#'; set commands such as the one
                    // in button_setDataId_Click end in "#\r".
                    byte[] buf = Encoding.Default.GetBytes("AT*WSCAN?\r");
                    serialPort.Write(buf, 0, buf.Length);
                }
                catch
                {
                    ShowDlgSendCmdFailed();
                }
            }
        }

        /// <summary>
        /// Builds the set command from the combo's position, not its text: with the third item
        /// selected, SelectedIndex is 2 and the bytes sent are "AT*DATAID=2#\r".
        /// </summary>
        private void button_setDataId_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen == false)
            {
                ShowDlgOpenSerialPort();
            }
            else
            {
                try
                {
                    // With no item selected SelectedIndex is -1, so the string becomes
                    // "AT*DATAID=-1#\r".
                    string cmd_str = "AT*DATAID=" + comboBox_dataId.SelectedIndex + "#\r";
					byte[] buf = Encoding.Default.GetBytes(cmd_str);
                    serialPort.Write(buf, 0, buf.Length);
                }
                catch
                {
                    ShowDlgSendCmdFailed();
                }
            }
        }

        /// <summary>
        /// Reads the current data id back with "AT*DATAID?\r"; any reply arrives through the port's
        /// receive path, not through this handler.
        /// </summary>
        private void button_getDataId_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen == false)
            {
                ShowDlgOpenSerialPort();
            }
            else
            {
                try
                {
                    byte[] buf = Encoding.Default.GetBytes("AT*DATAID?\r");
                    serialPort.Write(buf, 0, buf.Length);
                }
                catch
                {
                    ShowDlgSendCmdFailed();
                }
            }
        }

        /// <summary>
        /// Loads a script chosen by the user into the configuration controls, in three steps: read
        /// the first line, reset every control to its default, then parse lines until the end of
        /// the file. Settings the script does not mention keep the defaults set here.
        /// </summary>
        private void button_ParamScriptLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // Only files with the .txt extension are offered in the dialog.
                dlg.Filter = "脚本文件|*.txt";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Answering No leaves every control unchanged and opens no reader.
                    DialogResult dr = MessageBox.Show("是否一键加载脚本到参数配置区", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    if (dr == DialogResult.Yes)
                    {
                        // A reader of its own, so a custom batch or one-key run in progress keeps
                        // the form's sr. The same Encoding.Default is used for writing the temp
                        // batch file, so non-ASCII text reads back the same on one machine.
                        StreamReader sr = new StreamReader(dlg.FileName, Encoding.Default);
						// The first line is read before the reset into the form's line field. The
						// loop below starts from it and reads each following line at its end, so
						// an empty file skips the loop and leaves only the defaults.
						line = sr.ReadLine();
                        //把参数配置区清空掉，清为默认
                        textBox_customCmd.Text = "";

                        // These indexes and texts are the defaults a script overrides. A field
                        // missing from the script keeps the value set here, not the value shown
                        // before loading.
                        comboBox_WorkMode.SelectedIndex = 1;
                        comboBox_OnlineMode.SelectedIndex = 1;
                        comboBox_ch_mode.SelectedIndex = 1;
                        comboBox_DbgMode.SelectedIndex = 0;
                        textBox_DtuId.Text = "IMEI";
                        textBox_PhonNo.Text = "";
                        textBox_HBHead.Text = "$$$";
                        textBox_HBTime.Text = "60";
                        textBox_RegHead.Text = "@@@";
                        comboBox_bRegPkg.SelectedIndex = 1;
                        textBox_DFI.Text = "100";

                        comboBox_DataMd.SelectedIndex = 0;
                        comboBox_dataId.SelectedIndex = 0;

                        //串口默认
                        comboBox_Baudrate.Text = "9600";
                        comboBox_DataBits.Text = "8";
                        comboBox_ParityBits.SelectedIndex = 0;
                        comboBox_StopBits.Text = "1";

                        //址默认设置
                        textBox_APNGateway.Text = "cmnet";
                        textBox_APNUserName.Text = "";
                        textBox_APNPwd.Text = "";
                        comboBox_AddrTypeA.SelectedIndex = 0;
                        textBox_AddrIpA.Text = "";
                        textBox_AddrPortA.Text = "";
                        comboBox_AddrTypeB.SelectedIndex = 0;
                        textBox_AddrIpB.Text = "";
                        textBox_AddrPortB.Text = "";

                        comboBox_http_type.SelectedIndex = 0;
                        comboBox_http_output_head.SelectedIndex = 0;
                        textBox_http_url.Text = "";
                        textBox_http_head.Text = "";

                        textBox_aliyun_key.Text = "";
                        textBox_mqtt_usrname.Text = "";
                        textBox_mqtt_usrpwd.Text = "";
                        textBox_mqtt_subtopic.Text = "";
                        textBox_mqtt_pubtopic.Text = "";

                        comboBox_GpsMode.SelectedIndex = 1;
                        textBox_GpsSendTime.Text = "5";
                        // The GPS and Wi-Fi checkboxes start cleared and are only ticked when the
                        // script contains AT*GPSCFG or AT*WSET respectively.
                        checkBox_GpsEnable.Checked = false;

                        textBox_WifiUserName.Text = "";
                        textBox_WifiPwd.Text = "";
                        checkBox_WifiEnable.Checked = false;

                        // One separator array is reused by every branch. Commands with a single
                        // value split on '=' only, and commands with several values split on both
                        // '=' and ','.
                        char[] split;
						// modeValue is the work-mode number as written in the script; convertValue
						// is the combo index chosen for it below.
						int modeValue = 0, convertValue = 0;

                        while (line != null)
                        {
                            string str;
                            // Only one trailing '#' is removed. str is used for parsing, while the
                            // raw line, with its '#', is what the catch-all branch and the HTTP
                            // header branch use.
                            if (line.EndsWith("#"))
                            {
                                str = line.Substring(0, line.Length - 1);
                            }
                            else
                            {
                                str = line;
                            }
                            // Matching uses Contains, so the keyword may appear anywhere in the
                            // line, and the first branch that matches wins.
                            if (str.Contains("AT*WKMODE"))
                            {
                                split = "=".ToArray();
                                string[] modeValueArray = str.Split(split);
                                // For "AT*WKMODE=9#" the stripped text "AT*WKMODE=9" splits into
                                // ["AT*WKMODE", "9"], giving 9 and so WorkMode_MQTT. A value that
                                // is not a number makes Convert.ToInt32 throw, and nothing in this
                                // handler catches it.
                                modeValue = System.Convert.ToInt32(modeValueArray[1]);
                                if (modeValue == 8)
                                {
                                    convertValue = WorkMode_STCP;
                                }
                                else if (modeValue == 9)
                                {
                                    convertValue = WorkMode_MQTT;
                                }
                                else if (modeValue == 10)
                                {
                                    convertValue = WorkMode_ALIYUN;
                                }
                                else if (modeValue == 11)
                                {
                                    convertValue = WorkMode_MQTTS;
                                }
                                else if (modeValue == 12)
                                {
                                    convertValue = WorkMode_HTTPC;
                                }
                                else if (modeValue == 13)
                                {
                                    convertValue = WorkMode_HTTPD;
                                }
                                else if (modeValue == 17)
                                {
                                    convertValue = WorkMode_UDP;
                                }
                                else
                                {
                                    // Mode numbers not in the list above are used directly as the
                                    // combo index: a script value of 3 selects item 3.
                                    convertValue = modeValue;
                                }
                                comboBox_WorkMode.SelectedIndex = convertValue;
                            }
                            else if (str.Contains("AT*GPRSMODE"))
                            {
                                split = "=".ToArray();
                                string[] ValueArray = str.Split(split);
                                // The script number is taken as the combo position.
                                // "AT*GPRSMODE=0#" therefore selects the first item, so the item
                                // order must match the device's numbering.
                                comboBox_OnlineMode.SelectedIndex = System.Convert.ToInt32(ValueArray[1]);
                            }
                            else if (str.Contains("AT*CHMODE"))
                            {
                                split = "=".ToArray();
                                string[] ValueArray = str.Split(split);
                                comboBox_ch_mode.SelectedIndex = System.Convert.ToInt32(ValueArray[1]);
                            }
                            else if (str.Contains("AT*DBGMODE"))
                            {
                                split = "=".ToArray();
                                string[] ValueArray = str.Split(split);
                                comboBox_DbgMode.SelectedIndex = System.Convert.ToInt32(ValueArray[1]);
                            }
                            else if (str.Contains("AT*DTUID"))
                            {
                                split = "=".ToArray();
                                string[] ValueArray = str.Split(split);
                                // Text values are taken as they stand. Because the split is on
                                // every '=', any text after a second '=' is lost: "AT*DTUID=a=b"
                                // sets "a".
                                textBox_DtuId.Text = ValueArray[1];
                            }
                            else if (str.Contains("AT*PHNO"))
                            {
                                split = "=".ToArray();
                                string[] ValueArray = str.Split(split);
                                textBox_PhonNo.Text = ValueArray[1];
                            }
                            else if (str.Contains("AT*HBHEAD"))
                            {
                                split = "=".ToArray();
                                string[] ValueArray = str.Split(split);
                                textBox_HBHead.Text = ValueArray[1];
                            }
                            else if (str.Contains("AT*HBTIME"))
                            {
                                split = "=".ToArray();
                                string[] ValueArray = str.Split(split);
                                textBox_HBTime.Text = ValueArray[1];
                            }
                            else if (str.Contains("AT*REGHEAD"))
                            {
                                split = "=".ToArray();
                                string[] ValueArray = str.Split(split);
                                textBox_RegHead.Text = ValueArray[1];
                            }
                            else if (str.Contains("AT*REGPKG"))
                            {
                                split = "=".ToArray();
                                string[] ValueArray = str.Split(split);
                                comboBox_bRegPkg.SelectedIndex = System.Convert.ToInt32(ValueArray[1]);
                            }
                            else if (str.Contains("AT*DFI"))
                            {
                                split = "=".ToArray();
                                string[] ValueArray = str.Split(split);
                                textBox_DFI.Text = ValueArray[1];
                            }
                            else if (str.Contains("AT*DATAMD"))
                            {
                                split = "=".ToArray();
                                string[] ValueArray = str.Split(split);
                                comboBox_DataMd.SelectedIndex = System.Convert.ToInt32(ValueArray[1]);
                            }
                            else if (str.Contains("AT*DATAID"))
                            {
                                split = "=".ToArray();
                                string[] ValueArray = str.Split(split);
                                comboBox_dataId.SelectedIndex = System.Convert.ToInt32(ValueArray[1]);
                            }
                            else if (str.Contains("AT*HEX2STR"))
                            {
                                split = "=".ToArray();
                                string[] ValueArray = str.Split(split);
                                comboBox_hex2str.SelectedIndex = System.Convert.ToInt32(ValueArray[1]);
                            }
                            else if (str.Contains("AT*UART"))
                            {
                                // "AT*UART=115200,8,0,1#" strips to text that splits into
                                // ["AT*UART", "115200", "8", "0", "1"]. Baud rate, data bits and
                                // stop bits are set as combo text, but parity is set by index.
                                split = "=,".ToArray();
                                string[] ValueArray = str.Split(split);
                                comboBox_Baudrate.Text = ValueArray[1];
                                comboBox_DataBits.Text = ValueArray[2];
                                comboBox_ParityBits.SelectedIndex = System.Convert.ToInt32(ValueArray[3]);
                                comboBox_StopBits.Text = ValueArray[4];
                            }
                            else if (str.Contains("AT*APN"))
                            {
                                // Gateway, user name and password are fields 1 to 3. A script line
                                // with fewer fields makes the array index throw.
                                split = "=,".ToArray();
                                string[] ValueArray = str.Split(split);
                                textBox_APNGateway.Text = ValueArray[1];
                                textBox_APNUserName.Text = ValueArray[2];
                                textBox_APNPwd.Text = ValueArray[3];
                            }
                            else if (str.Contains("AT*SERVER1"))
                            {
                                split = "=,".ToArray();
                                string[] ValueArray = str.Split(split);
                                // The address type is an index, while host and port are text:
                                // "AT*SERVER1=0,host,port" gives index 0, "host" and "port".
                                comboBox_AddrTypeA.SelectedIndex = System.Convert.ToInt32(ValueArray[1]);
                                textBox_AddrIpA.Text = ValueArray[2];
                                textBox_AddrPortA.Text = ValueArray[3];

                            }
                            else if (str.Contains("AT*SERVER2"))
                            {
                                split = "=,".ToArray();
                                string[] ValueArray = str.Split(split);
                                comboBox_AddrTypeB.SelectedIndex = System.Convert.ToInt32(ValueArray[1]);
                                textBox_AddrIpB.Text = ValueArray[2];
                                textBox_AddrPortB.Text = ValueArray[3];

                            }
                            else if (str.Contains("AT*HTTPS"))
                            {
                                // The first split reads the two numeric options from fields 1 and
                                // 2.
                                split = "=,".ToArray();
                                string[] ValueArray = str.Split(split);
                                comboBox_http_type.SelectedIndex = System.Convert.ToInt32(ValueArray[1]);
                                comboBox_http_output_head.SelectedIndex = System.Convert.ToInt32(ValueArray[2]);

                                // The URL is then taken from a second split on ',' alone. For
                                // "AT*HTTPS=1,0,U" this gives ["AT*HTTPS=1", "0", "U"], so an '='
                                // inside the URL survives.
                                split = ",".ToArray();
                                ValueArray = str.Split(split);
                                textBox_http_url.Text = ValueArray[2];

                            }
                            else if (str.Contains("AT*HTTPHD"))//有可能有多行
                            {
                                // A '#' on the first line means the header fits on one line and
                                // the stripped str is used. Otherwise the raw line is split, since
                                // it has no '#' to strip.
                                if(line.Contains("#"))
                                {
                                    split = "=".ToArray();
                                    string[] ValueArray_http_head = str.Split(split);
                                    textBox_http_head.Text = ValueArray_http_head[1];
                                }
                                else
                                {
                                    split = "=".ToArray();
                                    string[] ValueArray_http_head = line.Split(split);
                                    textBox_http_head.Text = ValueArray_http_head[1];
                                }
							
                                // Header continuation lines are read straight from sr until one
                                // contains '#'. They are consumed here, so the outer loop resumes
                                // after the header. For "AT*HTTPHD=Host: a" followed by "Accept:
                                // b#", the box ends up as "Host: a\r\nAccept: b".
                                string temp_http_head_line = line;
                                while (temp_http_head_line != null && !temp_http_head_line.Contains("#"))
                                {
                                    // At end of file ReadLine returns null. That ends this inner
                                    // loop, and the outer loop's next ReadLine also returns null.
                                    temp_http_head_line = sr.ReadLine();
                                    if (temp_http_head_line != null)
                                    {
                                        if (temp_http_head_line.Contains("#"))
                                        {
                                            // Only the last character is dropped here, which is
                                            // the '#' when the line ends with it.
                                            textBox_http_head.Text += ("\r\n" + temp_http_head_line.Substring(0, temp_http_head_line.Length - 1));
                                        }
                                        else
                                        {
                                            textBox_http_head.Text += ("\r\n" + temp_http_head_line);
                                        }
                                    }

                                }

                            }

                            else if (str.Contains("AT*MQUSR"))
                            {
                                split = "=,".ToArray();
                                string[] ValueArray = str.Split(split);
                                textBox_mqtt_usrname.Text = ValueArray[1];
                                textBox_mqtt_usrpwd.Text = ValueArray[2];

                            }
                            else if (str.Contains("AT*MQALI"))
                            {
                                // AT*MQALI fills the key and also the same MQTT user and password
                                // boxes as AT*MQUSR, so whichever of the two comes later in the
                                // script wins.
                                split = "=,".ToArray();
                                string[] ValueArray = str.Split(split);
                                textBox_aliyun_key.Text = ValueArray[1];
                                textBox_mqtt_usrname.Text = ValueArray[2];
                                textBox_mqtt_usrpwd.Text = ValueArray[3];

                            }

                            else if (str.Contains("AT*MQTOP"))
                            {
                                split = "=,".ToArray();
                                string[] ValueArray = str.Split(split);
                                textBox_mqtt_subtopic.Text = ValueArray[1];
                                textBox_mqtt_pubtopic.Text = ValueArray[2];

                            }
                            else if (str.Contains("AT*GPSCFG"))
                            {
                                split = "=,".ToArray();
                                string[] ValueArray = str.Split(split);
                                comboBox_GpsMode.SelectedIndex = System.Convert.ToInt32(ValueArray[1]);
                                textBox_GpsSendTime.Text = ValueArray[2];
                                // Any AT*GPSCFG line ticks GPS enable. Without one, the box stays
                                // cleared from the reset above.
                                checkBox_GpsEnable.Checked = true;

                            }
                            else if (str.Contains("AT*WSET"))
                            {
                                split = "=,".ToArray();
                                string[] ValueArray = str.Split(split);
                                textBox_WifiUserName.Text = ValueArray[1];
                                textBox_WifiPwd.Text = ValueArray[2];
                                // Likewise, an AT*WSET line is what ticks Wi-Fi enable, in
                                // addition to filling the name and password boxes.
                                checkBox_WifiEnable.Checked = true;

                            }
                            else if (str.Contains("AT*RESET"))
                            {

                            }
                            else if (str.Contains("AT*UPDATE"))
                            {


                            }
                            else if (str.Contains("AT*FTP"))
                            {


                            }
                            else if (str.Contains("AT*FACTORY"))
                            {


                            }
                            else if (str.Contains("AT*SYSLIB"))
                            {


                            }
                            else if (str.Contains("AT*CKDATA"))
                            {


                            }
                            else if (str.Contains("AT*PUBTOP"))
                            {


                            }
                            else if (str.Contains("AT*SCMD"))
                            {


                            }
                            else if (str.Contains("AT*DCFG"))
                            {
                            }
                            else if (str.Contains("AT*"))
                            {
                                // Any other line containing "AT*", including the keywords matched
                                // by the empty branches above, is copied unchanged with its '#'
                                // into the custom command box, one per line. Those empty branches
                                // keep their commands out of that box, and lines without "AT*" are
                                // dropped.
                                textBox_customCmd.AppendText(line + "\r\n");
                            }
                            line = sr.ReadLine();
                        }

                        // The reader is closed only after the loop ends normally, and the field
                        // line is left holding null.
                        sr.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 清除发送缓冲区
        /// </summary>
        private void button_SendClear_Click(object sender, EventArgs e)
        {
            // Clears only the send box that matches the current hex/text mode; the other box keeps
            // its content.
            if (HexSend_CheckBox.Checked == true)
            {
                SendHex_TextBox.Clear();
            }
            else
            {
                SendString_TextBox.Clear();	
            }
        }

        /// <summary>
        /// Same open-check, write and failure-dialog pattern as the other query buttons, with
        /// "AT*ICCID?\r".
        /// </summary>
        private void button_getICCID_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen == false)
            {
                ShowDlgOpenSerialPort();
            }
            else
            {
                try
                {
                    byte[] buf = Encoding.Default.GetBytes("AT*ICCID?\r");
                    serialPort.Write(buf, 0, buf.Length);
                }
                catch
                {
                    ShowDlgSendCmdFailed();
                }
            }
        }

        /// <summary>
        /// Sends "AT*DSTATE?\r"; a write exception is swallowed after the failure dialog is shown.
        /// </summary>
        private void button_getDtuState_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen == false)
            {
                ShowDlgOpenSerialPort();
            }
            else
            {
                try
                {
                    byte[] buf = Encoding.Default.GetBytes("AT*DSTATE?\r");
                    serialPort.Write(buf, 0, buf.Length);
                }
                catch
                {
                    ShowDlgSendCmdFailed();
                }
            }
        }
        /// <summary>
        /// Sends "AT*INFO?\r" under the same rules as the other query buttons.
        /// </summary>
        private void button_getDtuInfo_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen == false)
            {
                ShowDlgOpenSerialPort();
            }
            else
            {
                try
                {
                    byte[] buf = Encoding.Default.GetBytes("AT*INFO?\r");
                    serialPort.Write(buf, 0, buf.Length);
                }
                catch
                {
                    ShowDlgSendCmdFailed();
                }
            }
        }
        /// <summary>
        /// Sends "AT*IMEI?\r"; with the port closed, only the open-port prompt appears.
        /// </summary>
        private void button_getImei_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen == false)
            {
                ShowDlgOpenSerialPort();
            }
            else
            {
                try
                {
                    byte[] buf = Encoding.Default.GetBytes("AT*IMEI?\r");
                    serialPort.Write(buf, 0, buf.Length);
                }
                catch
                {
                    ShowDlgSendCmdFailed();
                }
            }
        }

        /// <summary>
        /// Sends the custom command box. Text not starting with "AT*" is ignored without any
        /// message.
        /// </summary>
        private void button_sendCustomCmd_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen == false)
            {
                ShowDlgOpenSerialPort();
            }
            else
            {
                if (textBox_customCmd.Text.StartsWith("AT*"))
                {
                    // Two tests pick the batch path: a further "AT*" after the first three
                    // characters, and a carriage return anywhere after the first character.
                    // "AT*INFO?\r" fails the first test and is written whole below, while
                    // "AT*DTUID=1#\r\nAT*PHNO=2#" takes the batch path.
                    if (textBox_customCmd.Text.Substring(3).Contains("AT*") && textBox_customCmd.Text.Substring(1).Contains("\r"))
                    {
                        string tempAtCmdFile = "tempAllCmdCfg.txt";
                        // When both flags show a batch is already running, its reader is closed
                        // and one_key_set_timer stopped before sr is replaced, so the old file is
                        // released before it is overwritten.
                        if((g_is_other_cmd_configure_mode)&&(g_is_close_debug_mode))
                        {
                            sr.Close();//确认发送一条开始重新发下一条，关闭文件
                            one_key_set_timer.Stop();
                        }
                        // File.CreateText creates or overwrites the file with this relative name,
                        // which resolves against the process's current directory.
                        StreamWriter fs_wr = File.CreateText(tempAtCmdFile);
                        fs_wr.Write(textBox_customCmd.Text);
                        fs_wr.Close();
                        // The reader goes into the form's sr field and is left open past the first
                        // line, so the remaining commands stay available for later reads.
                        sr = new StreamReader(tempAtCmdFile, Encoding.Default);
                        // The box starts with "AT*", so the first line always contains it.
                        // ReadLine drops the line ending, so only that line's text is written.
                        if ((line = sr.ReadLine()) != null)
                        {
                            if (line.Contains("AT*"))
                            {
								byte[] allcmd_buf = Encoding.Default.GetBytes(line);
                                try
                                {
                                    serialPort.Write(allcmd_buf, 0, allcmd_buf.Length);
                                }
                                catch
                                {
                                    // On a write failure the batch reader is closed and the
                                    // configure flag cleared. g_is_close_debug_mode keeps its
                                    // value.
                                    sr.Close();
                                    g_is_other_cmd_configure_mode = false;
                                    ShowDlgSendCmdFailed();
                                    return;
                                }
                                // Both flags stay set after returning, which is what the check at
                                // the start of this branch looks for on the next click.
                                g_is_other_cmd_configure_mode = true;
                                g_is_close_debug_mode = true;
                                return;
                            }
                        }
                        else
                        {
                            sr.Close();
                            g_is_other_cmd_configure_mode = false;
                            return;
                        }
                    }
                    else
                    {
						// The single-command path writes the box's text exactly, including any
						// "\r" the user typed, and adds the byte count to SendCount. The batch
						// path above does not update the counter.
						byte[] buf = Encoding.Default.GetBytes(textBox_customCmd.Text);
                        try
                        {
                            serialPort.Write(buf, 0, buf.Length);
                        }
                        catch
                        {
                            ShowDlgSendCmdFailed();
                            return;
                        }

                        SendCount += buf.Length;
                        SendCount_Label.Text = SendCount.ToString();
                    }
                }
            }

        }

        private void button_set_hex2str_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen == false)
            {
                ShowDlgOpenSerialPort();
            }
            else
            {
                try
                {
                    // Like the data-id setter, this sends the combo position: index 1 gives
                    // "AT*HEX2STR=1#\r".
                    string cmd_str = "AT*HEX2STR=" + comboBox_hex2str.SelectedIndex + "#\r";
					byte[] buf = Encoding.Default.GetBytes(cmd_str);
                    serialPort.Write(buf, 0, buf.Length);
                }
                catch
                {
                    ShowDlgSendCmdFailed();
                }
            }
        }
        private void button_get_hex2str_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen == false)
            {
                ShowDlgOpenSerialPort();
            }
            else
            {
                try
                {
                    // Reads the setting back with "AT*HEX2STR?\r" under the same open-port and
                    // failure handling.
                    byte[] buf = Encoding.Default.GetBytes("AT*HEX2STR?\r");
                    serialPort.Write(buf, 0, buf.Length);
                }
                catch
                {
                    ShowDlgSendCmdFailed();
                }
            }
        }

        // 自定义命令文本框输入控制，热键“ctrl+a”选择所有文本
        private void textBox_customCmd_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl+A is acted on. e.Handled is not set, so the key event still goes on to the
            // control.
            if ((e.Control) && (e.KeyCode == Keys.A))
            {
                textBox_customCmd.SelectAll();
            }
        }

        // 发送字符文本框输入控制，热键“ctrl+a”选择所有文本
        private void SendString_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Control) && (e.KeyCode == Keys.A))
            {
                SendString_TextBox.SelectAll();
            }
        }

        /// <summary>
        /// Ctrl+A selects all of the SMS data box, as the two handlers above do for their boxes.
        /// </summary>
        private void textBox_SendSmsData_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Control) && (e.KeyCode == Keys.A))
            {
                textBox_SendSmsData.SelectAll();
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Designer-created components are disposed only on an explicit dispose. The base call
            // always runs, so the form's own controls are released either way.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
