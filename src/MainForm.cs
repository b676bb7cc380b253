/*
 * A Windows Forms serial console for a DTU device. It opens the port from the combo-box settings,
 * polls incoming bytes on receive_timer into Receive_TextBox, and sends raw text, space-separated
 * hex, or AT* commands built from the form's fields. One-key configuration turns the parameter
 * area, or a script file the user picks, into a script of AT* commands. It sends AT*DBGMODE=0#\r
 * and then feeds the script one line at a time through SendNextCmdLine, advancing when a received
 * chunk contains "OK" or when one_key_set_timer fires. Config-mode entry instead writes "++++++"
 * from cfg_mode_timer every 600 ms until an "OK" arrives. The mode flags and the shared reader sr
 * are how the receive handler, the timers and the buttons agree on which run is active.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;

namespace 串口调试工具
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Values for g_language; the message helpers compare against exactly these two, so any
		/// other value would make them show nothing at all.
		/// </summary>
		const int LANGUAGE_CHINESE = 0;
		const int LANGUAGE_ENGLISH = 1;
		// 工作模式下拉框的索引(设备模式 8..13、17)
		const int WorkMode_STCP = 4;
		/// <summary>
		/// Only indices 4 to 10 are named. getAllCmdString maps them to device mode numbers and
		/// passes any other index through unchanged, e.g. index 5 becomes AT*WKMODE=9 while index 2
		/// stays AT*WKMODE=2.
		/// </summary>
		const int WorkMode_MQTT = 5;
		const int WorkMode_ALIYUN = 6;
		const int WorkMode_MQTTS = 7;
		const int WorkMode_HTTPC = 8;
		const int WorkMode_HTTPD = 9;
		const int WorkMode_UDP = 10;

		/// <summary>
		/// Chooses which text the message helpers and the password dialog use; it starts as
		/// Chinese.
		/// </summary>
		int g_language = LANGUAGE_CHINESE;
		/// <summary>
		/// Opened on the first step of a script run by SendNextCmdLine and closed at the end of the
		/// script or when a new run replaces an active one; the close_debug flag being true is what
		/// marks it as open.
		/// </summary>
		StreamReader sr;                    //脚本读取
		/// <summary>
		/// Holds the script line most recently read by SendNextCmdLine; null once the end of the
		/// script is reached.
		/// </summary>
		string line;
		/// <summary>
		/// Path of the script that SendNextCmdLine opens; set just before each run to either the
		/// generated temp file or the file the user picked.
		/// </summary>
		string g_cmdCfgFilePath;
		/// <summary>
		/// Running total of bytes sent through the Send button only; the AT* command buttons and
		/// script steps do not add to it.
		/// </summary>
		int SendCount = 0;                  //发送字节计数
		/// <summary>
		/// True from the moment the AT*DBGMODE=0 handshake is sent until the script ends; while
		/// true, an "OK" reply or a one_key_set_timer tick advances the script.
		/// </summary>
		bool g_is_onekey_configure_mode = false;
		/// <summary>
		/// False right after the handshake is sent; the first script step opens sr and sets it
		/// true, so "onekey &amp;&amp; close_debug" means a reader is open and must be closed
		/// before a new run.
		/// </summary>
		bool g_is_close_debug_mode = false;
		/// <summary>
		/// Checked alongside the one-key flag so that "OK" replies and timer ticks also step the
		/// script when it is set; cleared when the script ends.
		/// </summary>
		bool g_is_other_cmd_configure_mode = false;
		/// <summary>
		/// True while the form is writing "++++++" to pull the device into config mode; an "OK"
		/// clears it and stops cfg_mode_timer.
		/// </summary>
		bool g_is_cfg_mode_waiting = false;

		public MainForm()
		{
			// Designer-generated controls, including serialPort and the timers, must exist before
			// the port list is filled.
			InitializeComponent();
			// The port list is read once at construction, so a port that appears later is not
			// listed unless the name is typed into the combo box.
			PortName_ComboBox.Items.AddRange(SerialPort.GetPortNames());
		}
		private void ShowDlgOpenSerialPort()
		{
            // Shared prompt for every handler that needs an open port; it shows only a message and
            // changes no state.
            if (g_language == LANGUAGE_CHINESE)
            {
                MessageBox.Show("请先打开串口!", "提示");
            }
            else if (g_language == LANGUAGE_ENGLISH)
            {
                MessageBox.Show("Please open serial port first!", "Prompt");
            }
		}
		private void ShowDlgSendCmdFailed()
		{
            // Shared failure prompt used by the send handlers' catch blocks and by SendNextCmdLine
            // when a script line cannot be written.
            if (g_language == LANGUAGE_CHINESE)
            {
                MessageBox.Show("发送命令失败!", "提示");
            }
            else if (g_language == LANGUAGE_ENGLISH)
            {
                MessageBox.Show("Send command failed!", "Prompt");
            }
		}
		private void OpenClose_Button_Click(object sender, EventArgs e)      //打开/关闭串口
		{
            // The same button both closes and opens; an open port is always closed first, without
            // re-reading the settings.
            if (serialPort.IsOpen)
            {
                // The polling timer is stopped before Close so that no tick tries to read from a
                // port that is going away.
                receive_timer.Stop();
                serialPort.Close();
                OpenClose_Button.Text = "打开串口";
                return;
            }
            try
            {
                // Every setting is read from the combo boxes at open time; changing them while the
                // port is open has no effect until it is reopened.
                serialPort.PortName = PortName_ComboBox.Text;
                // Convert.ToInt32 throws on empty or non-numeric text, which lands in the catch
                // below and reports the open as failed.
                serialPort.BaudRate = Convert.ToInt32(BaudRate_ComboBox.Text);
                serialPort.DataBits = Convert.ToInt32(DataBits_ComboBox.Text);
                // The index is cast straight to the Parity enum, so the combo items must be
                // ordered None, Odd, Even, Mark, Space; an index of -1 is rejected by the setter
                // and reported as an open failure.
                serialPort.Parity = (Parity)Parity_ComboBox.SelectedIndex;
                // "1.5" cannot go through Convert.ToInt32, so it is mapped by hand; "1" casts to
                // StopBits.One and "2" to StopBits.Two.
                serialPort.StopBits = StopBits_ComboBox.Text == "1.5" ? StopBits.OnePointFive : (StopBits)Convert.ToInt32(StopBits_ComboBox.Text);
                // Open throws if the port is missing or already in use, which is also reported as
                // an open failure.
                serialPort.Open();
            }
            catch
            {
                if (g_language == LANGUAGE_CHINESE)
                {
                    MessageBox.Show("串口打开失败!", "提示");
                }
                else if (g_language == LANGUAGE_ENGLISH)
                {
                    MessageBox.Show("Open serial port failed!", "Prompt");
                }
                return;
            }
            // The button text and the polling timer change only after Open has succeeded, so a
            // failed open leaves the form in its closed state.
            OpenClose_Button.Text = "关闭串口";
            receive_timer.Start();
		}
		// Mono 不产生 DataReceived 事件，由定时器读取接收到的数据
		private void receive_timer_Tick(object sender, EventArgs e)
		{
            byte[] byteArray;
            try
            {
                // BytesToRead is sampled once and exactly that many bytes are read; anything
                // arriving after the sample is picked up on a later tick.
                int count = serialPort.BytesToRead;
                // Most ticks find nothing buffered and end here without touching the text box or
                // the flags.
                if (count == 0)
                {
                    return;
                }
                byteArray = new byte[count];
                serialPort.Read(byteArray, 0, count);
            }
            catch
            {
                return;     //串口已断开(如USB转串口被拔出)
            }
            // Decoded with the same Encoding.Default used for every text write, so ASCII commands
            // and replies round-trip as typed.
            string recvString = System.Text.Encoding.Default.GetString(byteArray);
            // The raw text is always shown first, before any "OK" handling, so the log keeps every
            // reply even when it drives a state change.
            Receive_TextBox.AppendText(recvString);
            // A case-sensitive substring test on this chunk alone: "+OK" or "OK\r\n" matches, "ok"
            // does not.
            if (!recvString.Contains("OK"))
            {
                return;
            }
            // Config-mode waiting is checked first, so an "OK" that arrives during that wait ends
            // the wait and never advances a script.
            if (g_is_cfg_mode_waiting)
            {
                g_is_cfg_mode_waiting = false;
                cfg_mode_timer.Stop();
                Receive_TextBox.AppendText("\r\n已进入配置模式\r\n");
            }
            else if (g_is_onekey_configure_mode || g_is_other_cmd_configure_mode)
            {
                // An "OK" reply moves the script on immediately instead of waiting for
                // one_key_set_timer.
                SendNextCmdLine();
            }
		}
		//发送脚本的下一条命令，脚本结束时结束配置
		private void SendNextCmdLine()
		{
            // The first call after a handshake opens the script file; later calls reuse sr, so the
            // reader survives across ticks and replies.
            if (g_is_onekey_configure_mode && !g_is_close_debug_mode)
            {
                sr = new StreamReader(g_cmdCfgFilePath, Encoding.Default);
                g_is_close_debug_mode = true;
            }
            // ReadLine splits on \r, \n or \r\n and strips the break, so a script entry
            // "AT*WKMODE=8#\r" goes out as "AT*WKMODE=8#"; a blank line is read as "" and sends
            // zero bytes but still uses one step.
            if ((line = sr.ReadLine()) != null)
            {
                byte[] byteArray = System.Text.Encoding.Default.GetBytes(line);
                try
                {
                    // A script line is written exactly as read, with no line ending added back.
                    serialPort.Write(byteArray, 0, byteArray.Length);
                }
                catch
                {
                    // Only the timer stops on a failed write; the mode flags and the open reader
                    // are left as they are.
                    one_key_set_timer.Stop();
                    ShowDlgSendCmdFailed();
                    return;
                }
                // Stopping and starting again restarts the countdown, so the next line goes out
                // either on the next "OK" or a full interval after this write.
                one_key_set_timer.Stop();
                one_key_set_timer.Start();
                return;
            }
            // End of script: the reader is closed and all three script flags are cleared, so later
            // "OK" replies and timer ticks do nothing.
            sr.Close();
            one_key_set_timer.Stop();
            g_is_onekey_configure_mode = false;
            g_is_close_debug_mode = false;
            g_is_other_cmd_configure_mode = false;
            Receive_TextBox.AppendText("\r\n配置完成\r\n");
		}
		private void one_key_set_timer_Tick(object sender, EventArgs e)       //5秒无应答，发送下一条
		{
            // A tick with no reply advances the script the same way an "OK" does, so a silent
            // device still receives every line, one per interval.
            if (g_is_onekey_configure_mode || g_is_other_cmd_configure_mode)
            {
                SendNextCmdLine();
            }
		}
		private void cfg_mode_timer_Tick(object sender, EventArgs e)                 //等待进入配置模式，重复写入"++++++"
		{
            // The flag is checked because the timer may already be queued when an "OK" or the
            // dialog stops the wait.
            if (g_is_cfg_mode_waiting)
            {
                // Write errors are swallowed here; the timer keeps firing and retries on each tick
                // until the wait is ended.
                try
                {
                    // Only the six plus signs are sent, with no carriage return.
                    byte[] byteArray = System.Text.Encoding.Default.GetBytes("++++++");
                    serialPort.Write(byteArray, 0, byteArray.Length);
                }
                catch
                {
                }
            }
		}
		private void Send_Button_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            // Every button handler that writes to the port checks this first and shows the
            // open-port prompt instead of attempting the write.
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                if (HexSend_CheckBox.Checked == true)
                {
                    // Hex tokens are split on spaces with empty entries dropped, so "01  A0 ff"
                    // gives three tokens, which parse to 0x01, 0xA0 and 0xFF.
                    string[] hexArray = SendHex_TextBox.Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    byteArray = new byte[hexArray.Length];
                    for (int i = 0; i < hexArray.Length; i++)
                    {
                        // A token that is not hex, or above FF such as "100", throws before
                        // anything is written, so a bad entry sends nothing and shows the failure
                        // dialog.
                        byteArray[i] = Convert.ToByte(hexArray[i], 16);
                    }
                }
                else
                {
                    // Text mode sends the box contents as typed, with no line ending appended.
                    byteArray = System.Text.Encoding.Default.GetBytes(SendString_TextBox.Text);
                }
                serialPort.Write(byteArray, 0, byteArray.Length);
                // The count grows only after Write returns, so failed sends are not counted.
                SendCount += byteArray.Length;
                SendCount_Label.Text = SendCount.ToString();
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }
		}
		private void button_DtuReset_Click(object sender, EventArgs e)
        {
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            // A modal password dialog whose captions are set to match g_language before it is
            // shown.
            InputPwd inputPwd = new InputPwd();
            if(g_language == LANGUAGE_CHINESE)
            {
                inputPwd.label_DtuPwd.Text = "请输入设备密码(4-6位):";
                inputPwd.Text = "恢复默认值";
                inputPwd.button_OK.Text = "确定";
                inputPwd.button_Cancel.Text = "取消";
            }
            else if(g_language == LANGUAGE_ENGLISH)
            {
                inputPwd.label_DtuPwd.Text = "Please Input DTU Password(4-6Bytes):";
                inputPwd.Text = "Restore Defaults";
                inputPwd.button_OK.Text = "OK";
                inputPwd.button_Cancel.Text = "Cancel";
            }
            // Cancelling the dialog sends nothing.
            if (inputPwd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // The password is inserted as typed, e.g. "1234" gives "AT*RESET=1234#\r".
                    string sendString = "AT*RESET=" + inputPwd.textBox_DtuPwd.Text + "#\r";
                    byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                    serialPort.Write(byteArray, 0, byteArray.Length);	// 写入DTU密码
                }
                catch
                {
                    ShowDlgSendCmdFailed();
                }
            }
        }
		private void button_DtuRestart_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Set and action commands end in "#\r"; the query buttons below send "?\r" with no
                // "#".
                byteArray = System.Text.Encoding.Default.GetBytes("AT*RESTART#\r");
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }            	
		}
		private void button_GetCreg_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Query commands only ask; the answer appears in Receive_TextBox through
                // receive_timer_Tick.
                byteArray = System.Text.Encoding.Default.GetBytes("AT*REG?\r");
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        
		}
		private void button_GetGpsInfo_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Fixed query string; no form fields are read.
                byteArray = System.Text.Encoding.Default.GetBytes("AT*GPSINFO?\r");
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }        
		}
		private void button_GetSimState_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Fixed query string, sent the same way as the other queries.
                byteArray = System.Text.Encoding.Default.GetBytes("AT*CPIN?\r");
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        		
		}
		private void button_SendSms_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            byte[] smsByteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Index 0 sends the message text with Encoding.Default right after the header in a
                // single write.
                if (comboBox_SmsType.SelectedIndex == 0)
                {
                    // TextLength counts UTF-16 characters, so "hello" gives the length field 5; no
                    // terminator follows the text.
                    string sendString = "AT*MSGS=" + textBox_SmsPhNo.Text + "," + comboBox_SmsType.SelectedIndex + "," + textBox_SendSmsData.TextLength + "," + textBox_SendSmsData.Text;
                    byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                    serialPort.Write(byteArray, 0, byteArray.Length);
                }
                else if (comboBox_SmsType.SelectedIndex == 1)
                {
                    // Index 1 ends the header with a comma and sends the body separately.
                    string sendString = "AT*MSGS=" + textBox_SmsPhNo.Text + "," + comboBox_SmsType.SelectedIndex + "," + textBox_SendSmsData.TextLength + ",";
                    byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                    // BigEndianUnicode gives two bytes per character, so "你好" has the length field
                    // 2 and is followed by 4 bytes.
                    smsByteArray = System.Text.Encoding.BigEndianUnicode.GetBytes(textBox_SendSmsData.Text);
                    serialPort.Write(byteArray, 0, byteArray.Length);       //先发命令头,再发汉字
                    serialPort.Write(smsByteArray, 0, smsByteArray.Length);
                }
                else if (comboBox_SmsType.SelectedIndex == 2)
                {
                    // Index 2 shows an English-only message; any other index, including -1, sends
                    // nothing.
                    MessageBox.Show("Not support!", "Prompt");
                }
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                                    
		}
		private void button_SetHttps_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                {
                    // Both combo indices are sent as numbers, e.g. indices 1 and 0 with URL u give
                    // "AT*HTTPS=1,0,u#\r".
                    string sendString = "AT*HTTPS=" + comboBox_http_type.SelectedIndex + "," + comboBox_http_output_head.SelectedIndex + "," + textBox_http_url.Text + "#\r";
                    byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                    serialPort.Write(byteArray, 0, byteArray.Length);
                }
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                                              			
		}
		private void button_qryHttps_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                {
                    // Fixed query string for the HTTPS settings.
                    byteArray = System.Text.Encoding.Default.GetBytes("AT*HTTPS?\r");
                    serialPort.Write(byteArray, 0, byteArray.Length);
                }
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }            				
		}
		private void button_SetHttpHead_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                {
                    // The header text is inserted between "=" and "#\r" as typed.
                    string sendString = "AT*HTTPHD=" + textBox_http_head.Text + "#\r";
                    byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                    serialPort.Write(byteArray, 0, byteArray.Length);
                }
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        						
		}
		private void button_QryHttpHead_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                {
                    // Fixed query string for the HTTP header.
                    byteArray = System.Text.Encoding.Default.GetBytes("AT*HTTPHD?\r");
                    serialPort.Write(byteArray, 0, byteArray.Length);
                }
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        			
		}
		private void button_setMqttUser_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            string sendString;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }

            try
            {
                    // MQTT and MQTTS send the user name and password with AT*MQUSR.
                    if (comboBox_WorkMode.SelectedIndex == WorkMode_MQTT || comboBox_WorkMode.SelectedIndex == WorkMode_MQTTS)
                    {
                        sendString = "AT*MQUSR=" + textBox_mqtt_usrname.Text + "," + textBox_mqtt_usrpwd.Text + "#\r";
                        byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                        serialPort.Write(byteArray, 0, byteArray.Length);
                    }
                    else if (comboBox_WorkMode.SelectedIndex == WorkMode_ALIYUN)
                    {
                        // In Aliyun mode the product key must not be empty; the check returns
                        // before anything is written.
                        if (textBox_aliyun_key.TextLength == 0)
                        {
                            if (g_language == LANGUAGE_CHINESE)
                            {
                                MessageBox.Show("产品Key不能为空!", "提示");
                            }
                            else if (g_language == LANGUAGE_ENGLISH)
                            {
                                MessageBox.Show("ProductKey can not empty!", "Prompt");
                            }
                            return;
                        }

                        // Aliyun sends key, user name and password in that order with AT*MQALI.
                        sendString = "AT*MQALI=" + textBox_aliyun_key.Text + "," + textBox_mqtt_usrname.Text + "," + textBox_mqtt_usrpwd.Text + "#\r";
                        byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                        serialPort.Write(byteArray, 0, byteArray.Length);
                    }
                    else
                    {
                        // Every other mode, including HTTPC, falls back to AT*MQUSR, matching the
                        // choice getAllCmdString makes.
                        sendString = "AT*MQUSR=" + textBox_mqtt_usrname.Text + "," + textBox_mqtt_usrpwd.Text + "#\r";
                        byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                        serialPort.Write(byteArray, 0, byteArray.Length);
                    }
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        
		}
		private void button_setMqttTopic_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }

            try
            {
                {
                    // Subscribe topic comes first, then publish topic.
                    string sendString = "AT*MQTOP=" + textBox_mqtt_subtopic.Text + "," + textBox_mqtt_pubtopic.Text + "#\r";
                    byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                    serialPort.Write(byteArray, 0, byteArray.Length);
                }
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        
		}
		private void button_qryMqttUser_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                    // The query follows the same mode split as the set handler: AT*MQALI? for
                    // Aliyun, AT*MQUSR? otherwise.
                    if (comboBox_WorkMode.SelectedIndex == WorkMode_MQTT || comboBox_WorkMode.SelectedIndex == WorkMode_MQTTS)
                    {
                        byteArray = System.Text.Encoding.Default.GetBytes("AT*MQUSR?\r");
                    }
                    else if (comboBox_WorkMode.SelectedIndex == WorkMode_ALIYUN)
                    {
                        byteArray = System.Text.Encoding.Default.GetBytes("AT*MQALI?\r");
                    }
                    else
                    {
                        byteArray = System.Text.Encoding.Default.GetBytes("AT*MQUSR?\r");
                    }
                // A single write after the branch, since every branch assigns byteArray.
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        						
		}
		private void button_qryMqttTopic_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Fixed query string for the MQTT topics.
                byteArray = System.Text.Encoding.Default.GetBytes("AT*MQTOP?\r");
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        			
		}
		private void button_savelog_Click(object sender, EventArgs e)     //保存log到弹出的文件
		{
            // Configures the form's shared save dialog each time before showing it.
            saveFileDialog_recv.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            saveFileDialog_recv.RestoreDirectory = true;

            if (saveFileDialog_recv.ShowDialog() == DialogResult.OK)
            {
                // The log is written with StreamWriter's default UTF-8 encoding, not the
                // Encoding.Default used on the port.
                StreamWriter streamWriter = new StreamWriter(saveFileDialog_recv.FileName);
                streamWriter.Write(Receive_TextBox.Text);
                streamWriter.Flush();
                streamWriter.Close();
            }
		}
		private void button_GetNetType_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Fixed query string for the network type.
                byteArray = System.Text.Encoding.Default.GetBytes("AT*CNWK?\r");
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        
		}
		private void button_SetChMode_Click(object sender, EventArgs e)            //配置数据通道
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // The channel mode is the combo index, e.g. index 1 gives "AT*CHMODE=1#\r";
                // getAllCmdString appends the same command near the end of a script.
                string sendString = "AT*CHMODE=" + comboBox_ch_mode.SelectedIndex + "#\r";
                byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        
		}
		private void button_GetChMode_Click(object sender, EventArgs e)
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Fixed query string for the channel mode.
                byteArray = System.Text.Encoding.Default.GetBytes("AT*CHMODE?\r");
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        				
		}
		private void button_SetDataMd_Click(object sender, EventArgs e)      //数据模式配置
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // The data mode is the combo index; getAllCmdString appends the same command in
                // its script.
                string sendString = "AT*DATAMD=" + comboBox_DataMd.SelectedIndex + "#\r";
                byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        
		}

		private void button_GetDataMd_Click(object sender, EventArgs e)      //数据模式查询
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Fixed query string for the data mode.
                byteArray = System.Text.Encoding.Default.GetBytes("AT*DATAMD?\r");
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        
		}
		private void button_SetAll_Click(object sender, EventArgs e)
		{
            // One-key configuration needs an open port because the handshake is written directly
            // here.
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            byte[] byteArray;
            // The explanation dialog is shown first; its answer is only acted on after any earlier
            // run has been stopped.
            DialogResult result_one_key = MessageBox.Show("*请先编辑好DTU参数或直接加载参数脚本\r\n\r\n*特殊指令可写到发送DTU命令输入框\r\n多条特殊指令按行分行填写\r\n\r\n*自动将参数配置区的所有参数下发DTU", "一键配置功能说明", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

            // If a previous run has its reader open, it is closed and its timer stopped, so
            // starting again or answering No abandons it.
            if (g_is_onekey_configure_mode && g_is_close_debug_mode)
            {
                sr.Close();
                one_key_set_timer.Stop();
            }
            // Answering No clears the one-key flag, so stray "OK" replies no longer step anything.
            if (result_one_key == DialogResult.No)
            {
                g_is_onekey_configure_mode = false;
                return;
            }

            // A relative path resolved against the current working directory; each run overwrites
            // the same file.
            string tempcfgFilePath = "tempAllCmdCfg.txt";
            // A null result means validation failed and a message has already been shown, so
            // nothing is written or sent.
            string allCmdString = getAllCmdString(sender, e);

            if (allCmdString != null)
            {
                //保存为脚本文件
                StreamWriter sw = File.CreateText(tempcfgFilePath);
                // The file is fully written and closed before the handshake, because
                // SendNextCmdLine opens it by path on the first step.
                sw.Write(allCmdString); sw.Close();
                g_cmdCfgFilePath = tempcfgFilePath;

                //查询一下DTU的工作模式
                string sendString = "AT*DBGMODE=0#\r";
                // Resetting close_debug makes the first step open the new script rather than reuse
                // an old reader.
                g_is_close_debug_mode = false;
                g_is_onekey_configure_mode = true;  //一键配置工作模式
                byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                try
                {
                    // On a failed handshake the one-key flag is cleared so that no reply or tick
                    // starts reading the script.
                    serialPort.Write(byteArray, 0, byteArray.Length);
                }
                catch
                {
                    g_is_onekey_configure_mode = false;
                    ShowDlgSendCmdFailed();
                    return;
                }
                // The device gets five seconds to answer the handshake and each later line before
                // one_key_set_timer sends the next.
                one_key_set_timer.Interval = 5000;
                one_key_set_timer.Start();
            }
		}
		//获取当前脚本字符串
		string getAllCmdString(object sender, EventArgs e)
		{
            // Builds the full parameter script in the order the device receives it, each command
            // ending "#\r"; returns null when a required field is empty.
            string allCmdString;

            //工作模式
            if(comboBox_WorkMode.SelectedIndex == WorkMode_STCP)
            {
                allCmdString = "AT*WKMODE=8#\r";
            }
            else if (comboBox_WorkMode.SelectedIndex == WorkMode_MQTT)
            {
                allCmdString = "AT*WKMODE=9#\r";
            }
            else if (comboBox_WorkMode.SelectedIndex == WorkMode_ALIYUN)
            {
                allCmdString = "AT*WKMODE=10#\r";
            }
            else if (comboBox_WorkMode.SelectedIndex == WorkMode_MQTTS)
            {
                allCmdString = "AT*WKMODE=11#\r";
            }
            else if (comboBox_WorkMode.SelectedIndex == WorkMode_HTTPC)
            {
                allCmdString = "AT*WKMODE=12#\r";
            }
            else if (comboBox_WorkMode.SelectedIndex == WorkMode_HTTPD)
            {
                allCmdString = "AT*WKMODE=13#\r";
            }
            else if (comboBox_WorkMode.SelectedIndex == WorkMode_UDP)
            {
                allCmdString = "AT*WKMODE=17#\r";
            }
            else
            {
                // Indices without a constant are sent as the raw index, so index 0 gives
                // "AT*WKMODE=0#\r" and -1 gives "AT*WKMODE=-1#\r".
                allCmdString = "AT*WKMODE=" + comboBox_WorkMode.SelectedIndex + "#\r";
            }

            // These commands are always included, whatever their fields hold, even when empty.
            allCmdString += "AT*GPRSMODE=" + comboBox_OnlineMode.SelectedIndex + "#\r";                 //数据通道
            allCmdString += "AT*DTUID=" + textBox_DtuId.Text + "#\r";                       //DTU ID配置
            allCmdString += "AT*PHNO=" + textBox_PhonNo.Text + "#\r";                       //手机号码

            // Heartbeat, registration head and registration packet are included only when their
            // own set buttons are enabled on the form.
            if(button_SetHBHead.Enabled)
            {
                allCmdString += "AT*HBHEAD=" + textBox_HBHead.Text + "#\r";                 //心跳包头配置
            }
            if(button_SetHBTime.Enabled)
            {
                allCmdString += "AT*HBTIME=" + textBox_HBTime.Text + "#\r";                 //心跳时间配置	
            }
            if(button_SetRegHead.Enabled)
            {
                allCmdString += "AT*REGHEAD=" + textBox_RegHead.Text + "#\r";                //注册包头配置
            }
            if(button_SetbRegPkg.Enabled)
            {
                allCmdString += "AT*REGPKG=" + comboBox_bRegPkg.SelectedIndex + "#\r";
            }
            
            // Data interval, data mode, data ID, hex-to-string and APN are always included.
            allCmdString += "AT*DFI=" + textBox_DFI.Text + "#\r";                 //数据分发间隔
            allCmdString += "AT*DATAMD=" + comboBox_DataMd.SelectedIndex + "#\r";                   //数据模式配置
            allCmdString += "AT*DATAID=" + comboBox_dataId.SelectedIndex + "#\r";                   //数据ID配置
            allCmdString += "AT*HEX2STR=" + comboBox_hex2str.SelectedIndex + "#\r";           
            allCmdString += "AT*APN=" + textBox_APNGateway.Text + "," + textBox_APNUserName.Text + "," + textBox_APNPwd.Text + "#\r";	   //APN配置


            // The server checks run after the earlier commands are built; a null return discards
            // all of them.
            if (textBox_AddrIpA.TextLength == 0)
            {
                if (g_language == LANGUAGE_CHINESE)
                {
                    MessageBox.Show("主中心地址不能为空!", "提示");
                }
                else if (g_language == LANGUAGE_ENGLISH)
                {
                    MessageBox.Show("IpAddr can not empty!", "Prompt");
                }
                return null;
            }
            if (textBox_AddrPortA.TextLength == 0)
            {
                if (g_language == LANGUAGE_CHINESE)
                {
                    MessageBox.Show("主中心端口不能为空!", "提示");
                }
                else if (g_language == LANGUAGE_ENGLISH)
                {
                    MessageBox.Show("IpPort can not empty!", "Prompt");
                }
                return null;
            }

            allCmdString += "AT*SERVER1=" + comboBox_AddrTypeA.SelectedIndex + "," + textBox_AddrIpA.Text + "," + textBox_AddrPortA.Text + "#\r";        //主中心IP配置

            // The secondary server is sent even when its fields are empty.
            allCmdString += "AT*SERVER2=" + comboBox_AddrTypeB.SelectedIndex + "," + textBox_AddrIpB.Text + "," + textBox_AddrPortB.Text + "#\r";

            // Wake-up numbers and HTTPS settings depend on their buttons being visible, not
            // enabled.
            if (button_SetWakenPhno.Visible)
            {
                allCmdString += "AT*WKPN=" + textBox_WakenPhNo1.Text + "," + textBox_WakenPhNo2.Text + "," + textBox_WakenPhNo3.Text + "#\r";    //唤醒号码配置
            }
            if (button_SetHttps.Visible)
            {
                allCmdString +="AT*HTTPS=" + comboBox_http_type.SelectedIndex + "," + comboBox_http_output_head.SelectedIndex + "," + textBox_http_url.Text + "#\r";   //HTTPS服务器地址
                allCmdString += "AT*HTTPHD=" + textBox_http_head.Text + "#\r";           //http组包头				
            }
            // The MQTT block is added only for MQTTS, MQTT, Aliyun and HTTPC work modes.
            if (comboBox_WorkMode.SelectedIndex == WorkMode_MQTTS || comboBox_WorkMode.SelectedIndex == WorkMode_MQTT || comboBox_WorkMode.SelectedIndex == WorkMode_ALIYUN || comboBox_WorkMode.SelectedIndex == WorkMode_HTTPC)
            {
                if (comboBox_WorkMode.SelectedIndex == WorkMode_MQTT || comboBox_WorkMode.SelectedIndex == WorkMode_MQTTS)
                {
                    allCmdString += "AT*MQUSR=" + textBox_mqtt_usrname.Text + "," + textBox_mqtt_usrpwd.Text + "#\r";
                }
                else if (comboBox_WorkMode.SelectedIndex == WorkMode_ALIYUN)
                {
                    // An empty Aliyun key aborts the whole script with a message, as in
                    // button_setMqttUser_Click.
                    if (textBox_aliyun_key.TextLength == 0)
                    {
                        if (g_language == LANGUAGE_CHINESE)
                        {
                            MessageBox.Show("产品Key不能为空!", "提示");
                        }
                        else if (g_language == LANGUAGE_ENGLISH)
                        {
                            MessageBox.Show("ProductKey can not empty!", "Prompt");
                        }
                        return null;
                    }
                    allCmdString += "AT*MQALI=" + textBox_aliyun_key.Text +"," + textBox_mqtt_usrname.Text + "," + textBox_mqtt_usrpwd.Text + "#\r";
                }
                else
                {
                    // Only HTTPC reaches this branch, so it gets AT*MQUSR.
                    allCmdString += "AT*MQUSR=" + textBox_mqtt_usrname.Text + "," + textBox_mqtt_usrpwd.Text + "#\r";
                }
                // Every mode in the block, HTTPC included, also gets the topic command.
                allCmdString += "AT*MQTOP=" + textBox_mqtt_subtopic.Text + "," + textBox_mqtt_pubtopic.Text + "#\r";
            }

            // GPS and Wi-Fi are driven by the checkboxes themselves, not by their buttons' state.
            if (checkBox_GpsEnable.Checked == true)
            {
                allCmdString += "AT*GPSCFG=" + comboBox_GpsMode.SelectedIndex + "," + textBox_GpsSendTime.Text + "#\r";         //GPS配置
            }
            if (checkBox_WifiEnable.Checked == true)
            {
                allCmdString += "AT*WSET=" + textBox_WifiUserName.Text + "," + textBox_WifiPwd.Text + "#\r";                    //Wifi配置
            }
            //拼接自定义命令
            string[] customStrArray = new string[textBox_customCmd.Lines.Length];
            // Each custom line is copied and kept only if it passes the filter below.
            for (int k = 0; k < textBox_customCmd.Lines.Length; k++)
            {
                customStrArray[k] = textBox_customCmd.Lines[k];
                // Lines must contain "AT*" and none of the listed substrings; Contains is
                // case-sensitive, so "AT*TIMEZONE=8" is dropped because it contains "AT*TIME", and
                // "at*dfi=1" is dropped for lacking "AT*".
                if (customStrArray[k].Contains("AT*") && !customStrArray[k].Contains("AT*FTP") && !customStrArray[k].Contains("AT*UPDATE") && 
                    !customStrArray[k].Contains("AT*SYSLIB") && !customStrArray[k].Contains("AT*PUBTOP") && !customStrArray[k].Contains("AT*GLOG") 
                    && !customStrArray[k].Contains("AT*CKEY") && !customStrArray[k].Contains("AT*ATD") && !customStrArray[k].Contains("AT*TIME")
                    && !customStrArray[k].Contains("AT*GPRD") && !customStrArray[k].Contains("AT*LBSCID") && !customStrArray[k].Contains("AT*FACTORY")
                    && !customStrArray[k].Contains("AT*CKDATA") && !customStrArray[k].Contains("AT*PUBTOP") && !customStrArray[k].Contains("AT*DCFG"))
                {
                    // Custom lines end with "\r\n" instead of "#\r"; ReadLine still yields one
                    // script line per custom line.
                    allCmdString += customStrArray[k] + "\r\n";
                }
            }
            // Channel mode, UART and debug mode come last, so all other commands are sent before
            // them.
            allCmdString += "AT*CHMODE=" + comboBox_ch_mode.SelectedIndex + "#\r";                             //数据通道
            // SelectedItem is concatenated as an object, so an unselected combo contributes an
            // empty field; parity uses the index and the last field is always 0.
            allCmdString += "AT*UART=" + comboBox_Baudrate.SelectedItem + "," + comboBox_DataBits.SelectedItem + "," + comboBox_ParityBits.SelectedIndex + "," + comboBox_StopBits.SelectedItem + ",0#\r";                         //串口配置             
            allCmdString += "AT*DBGMODE=" + comboBox_DbgMode.SelectedIndex + "#\r";     //调试接口                

            // The returned string is both what button_SetAll_Click writes to the temp script and
            // what button_SaveAll_Click saves.
            return allCmdString;
		}
		//保存为脚本文件
		private void button_SaveAll_Click(object sender, EventArgs e)
		{
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.Filter = "Txt|*.txt";                  //TXT
            saveFile.FilterIndex = 0;
            saveFile.RestoreDirectory = true;
            saveFile.CheckPathExists = true;
            // The default name is "dtu_param_" plus two-digit year, month, day, hour and minute,
            // ten digits in all; the filter adds ".txt".
            saveFile.FileName = "dtu_param_"+DateTime.Now.ToString("yyMMddHHmm");

            if (saveFile.ShowDialog() == DialogResult.OK)
            {
                // The script is built only after a file is chosen, so a validation failure leaves
                // no file behind.
                string allCmdString = getAllCmdString(sender, e);

                if(allCmdString != null)
                {
                    // File.CreateText overwrites an existing file of the same name.
                    StreamWriter sw = File.CreateText(saveFile.FileName);
                    sw.Write(allCmdString);
                    sw.Close();

                    MessageBox.Show(this, "参数脚本保存成功！", "信息提示");
                }
            }
        }

		//一键配置命令脚本到设备
		private void button_ParamGetAndSave_Click(object sender, EventArgs e)
		{
            // Runs a saved script file on the device using the same handshake and stepping as
            // button_SetAll_Click.
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            // The using block disposes the dialog even when the handler returns early.
            using (OpenFileDialog openFile = new OpenFileDialog())
            {
                openFile.Filter = "脚本文件|*.txt";
                if (openFile.ShowDialog() == DialogResult.OK)
                {
                    DialogResult result = MessageBox.Show("是否一键配置命令脚本到设备", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

                    // As in button_SetAll_Click, an active run with an open reader is abandoned
                    // whether or not the new run is confirmed.
                    if (g_is_onekey_configure_mode && g_is_close_debug_mode)
                    {
                        sr.Close();
                        one_key_set_timer.Stop();
                    }
                    if (result == DialogResult.Yes)
                    {
                        // The chosen file is read as-is by SendNextCmdLine; it is not validated or
                        // filtered like custom commands.
                        g_cmdCfgFilePath = openFile.FileName;

                        byte[] byteArray;

                        //查询一下DTU的工作模式是否为调试工作模式
                        string sendString = "AT*DBGMODE=0#\r";
                        // The same reset as in button_SetAll_Click, so the first step opens this
                        // file.
                        g_is_close_debug_mode = false;
                        g_is_onekey_configure_mode = true;  //一键配置工作模式
                        byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                        try
                        {
                            serialPort.Write(byteArray, 0, byteArray.Length);
                        }
                        catch
                        {
                            g_is_onekey_configure_mode = false;
                            ShowDlgSendCmdFailed();
                            return;
                        }
                        // Same five-second step interval as the generated-script run.
                        one_key_set_timer.Interval = 5000;
                        one_key_set_timer.Start();
                    }
                    else
                    {
                        // Declining clears the one-key flag so that replies do not step any
                        // script.
                        g_is_onekey_configure_mode = false;
                    }
                }
            }
        }

		private void button_enter_cfgmode_Click(object sender, EventArgs e)          //上电工作方式,进入配置模式
		{
            DialogResult result_cfg_mode = MessageBox.Show("*忘记波特率时可使用该功能进入配置模式修改参数\r\n\r\n1.检查DTU设备和PC串口接线是否连接正确\r\n2.修改PC串口设置对应波特为9600,8,None,1\r\n3.重新上电设备,等待开机自动进入配置模式", "配置模式说明", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            if (result_cfg_mode == DialogResult.No)
            {
                // Answering No while a wait is in progress stops cfg_mode_timer and clears the
                // waiting flag, so this button both starts and cancels config-mode entry.
                if (g_is_cfg_mode_waiting)
                {
                    g_is_cfg_mode_waiting = false;
                    cfg_mode_timer.Stop();
                    Receive_TextBox.AppendText("退出配置模式\r\n");
                }
                return;
            }
            // The combo boxes are set even if the port is closed; the new values only take effect
            // when OpenClose_Button_Click next opens the port.
            BaudRate_ComboBox.Text = "9600";     //配置模式的默认波特率
            DataBits_ComboBox.Text = "8";		//配置模式的默认数据位8
            Parity_ComboBox.SelectedIndex = 0;	//配置模式的默认检验位None
            StopBits_ComboBox.Text = "1";		//配置模式的默认停止位1
            // If the port is already open, it keeps its current settings; only the combo boxes
            // changed.
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            // The log is cleared so the device's startup output and the "OK" appear on their own.
            Receive_TextBox.Clear();
            Receive_TextBox.Text = "重新上电DTU设备,等待进入配置模式中...\r\n";
            // The flag is set before the first write so an "OK" that arrives at once still ends
            // the wait.
            g_is_cfg_mode_waiting = true;
            //第一步:打开串口后先写入   "++++++"    串口助手写入+号，记得不要加回车
            string sendString = "++++++";
            // First attempt right away; cfg_mode_timer repeats it while the device powers up.
            byte[] byteArray = System.Text.Encoding.Default.GetBytes(sendString);
            try
            {
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                // A failed first write clears the flag and never starts the timer.
                g_is_cfg_mode_waiting = false;
                ShowDlgSendCmdFailed();
                return;
            }

            // cfg_mode_timer repeats every 600 ms while g_is_cfg_mode_waiting is true; answering
            // No in the dialog above, or the DTU answering OK, stops it.
            cfg_mode_timer.Interval = 600;
            cfg_mode_timer.Start();
		}
		private void button_SetHBHead_Click(object sender, EventArgs e)      //心跳包头配置
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Heartbeat head text is sent as typed; getAllCmdString sends the same command
                // when this button is enabled.
                string sendString = "AT*HBHEAD=" + textBox_HBHead.Text + "#\r";
                byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }
		}
		private void button_SetHBTime_Click(object sender, EventArgs e)      //心跳时间配置
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Heartbeat time is taken as typed text, not parsed, so any text is passed to the
                // device unchanged.
                string sendString = "AT*HBTIME=" + textBox_HBTime.Text + "#\r";
                byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }
		}
		private void button_SetRegHead_Click(object sender, EventArgs e)      //注册包头配置
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Registration head text, sent as typed.
                string sendString = "AT*REGHEAD=" + textBox_RegHead.Text + "#\r";
                byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }
		}
		private void button_SetbRegPkg_Click(object sender, EventArgs e)      //注册包配置
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Registration packet setting as the combo index.
                string sendString = "AT*REGPKG=" + comboBox_bRegPkg.SelectedIndex + "#\r";
                byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }
		}
		private void button_SetWakenPhno_Click(object sender, EventArgs e)      //唤醒号码配置
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // All three wake-up numbers go in one command, empty ones as empty fields.
                string sendString = "AT*WKPN=" + textBox_WakenPhNo1.Text + "," + textBox_WakenPhNo2.Text + "," + textBox_WakenPhNo3.Text + "#\r";
                byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }
		}
		private void button_SetGpsCfg_Click(object sender, EventArgs e)      //GPS配置
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // GPS mode index then send-time text, e.g. index 1 and "30" give
                // "AT*GPSCFG=1,30#\r".
                string sendString = "AT*GPSCFG=" + comboBox_GpsMode.SelectedIndex + "," + textBox_GpsSendTime.Text + "#\r";
                byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }
		}
		private void button_GetGpsCfg_Click(object sender, EventArgs e)      //GPS配置查询
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Fixed query string for the GPS settings.
                byteArray = System.Text.Encoding.Default.GetBytes("AT*GPSCFG?\r");
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }
		}
		//wifi
		private void button_WifiSet_Click(object sender, EventArgs e)		//Wifi名称密码设置
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Wi-Fi name and password in one command, separated by a comma.
                string sendString = "AT*WSET=" + textBox_WifiUserName.Text + "," + textBox_WifiPwd.Text + "#\r";
                byteArray = System.Text.Encoding.Default.GetBytes(sendString);
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        
		}
		private void button_WifiQuery_Click(object sender, EventArgs e)           //WIFI配置信息查询
		{
            byte[] byteArray;
            if (!serialPort.IsOpen)     //串口不处于打开状态
            {
                ShowDlgOpenSerialPort();
                return;
            }
            try
            {
                // Fixed query string for the Wi-Fi settings.
                byteArray = System.Text.Encoding.Default.GetBytes("AT*WSET?\r");
                serialPort.Write(byteArray, 0, byteArray.Length);
            }
            catch
            {
                ShowDlgSendCmdFailed();
            }                        					
		}

		/// <summary>
		/// Enables or disables the GPS controls as a group; getAllCmdString reads the checkbox to
		/// decide whether to add AT*GPSCFG.
		/// </summary>
		private void checkBox_GpsEnable_CheckedChanged(object sender, EventArgs e)
		{
            if (checkBox_GpsEnable.Checked == true)
            {
                comboBox_GpsMode.Enabled = true;
                textBox_GpsSendTime.Enabled = true;
                button_SetGpsCfg.Enabled = true;
                button_GetGpsCfg.Enabled = true;
            }
            else
            {
                comboBox_GpsMode.Enabled = false;
                textBox_GpsSendTime.Enabled = false;
                button_SetGpsCfg.Enabled = false;
                button_GetGpsCfg.Enabled = false;
            }

		}
		/// <summary>
		/// Enables or disables the Wi-Fi controls as a group, including the search button;
		/// getAllCmdString reads the checkbox to decide whether to add AT*WSET.
		/// </summary>
		private void checkBox_WifiEnable_CheckedChanged(object sender, EventArgs e)
		{
            if (checkBox_WifiEnable.Checked == true)
            {
                textBox_WifiUserName.Enabled = true;
                textBox_WifiPwd.Enabled = true;
                button_WifiSet.Enabled = true;
                button_WifiQuery.Enabled = true;
                button_WifiSearch.Enabled = true;
            }
            else
            {
                textBox_WifiUserName.Enabled = false;
                textBox_WifiPwd.Enabled = false;
                button_WifiSet.Enabled = false;
                button_WifiQuery.Enabled = false;
                button_WifiSearch.Enabled = false;
            }
		}
	}
}
