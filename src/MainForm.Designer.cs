using System;
using System.Drawing;
using System.Windows.Forms;

namespace 串口调试工具
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.IO.Ports.SerialPort serialPort;
        private Timer cfg_mode_timer;
        private Timer one_key_set_timer;
        private Timer receive_timer;
        private SaveFileDialog saveFileDialog_recv;

        // PC串口区
        private ComboBox PortName_ComboBox, BaudRate_ComboBox, DataBits_ComboBox, Parity_ComboBox, StopBits_ComboBox;
        private Button OpenClose_Button, Send_Button, button_SendClear, button_savelog;
        private TextBox Receive_TextBox, SendString_TextBox, SendHex_TextBox;
        private CheckBox HexSend_CheckBox;
        private Label SendCount_Label;

        // 设备查询、短信、自定义命令
        private Button button_GetCreg, button_GetGpsInfo, button_GetSimState, button_GetNetType, button_getICCID, button_getDtuState, button_getDtuInfo, button_getImei;
        private TextBox textBox_SmsPhNo, textBox_SendSmsData, textBox_customCmd;
        private ComboBox comboBox_SmsType;
        private Button button_SendSms, button_sendCustomCmd;

        // 参数配置区
        private ComboBox comboBox_WorkMode, comboBox_OnlineMode, comboBox_bRegPkg, comboBox_DataMd, comboBox_dataId, comboBox_hex2str;
        private ComboBox comboBox_AddrTypeA, comboBox_AddrTypeB, comboBox_http_type, comboBox_http_output_head, comboBox_GpsMode;
        private ComboBox comboBox_ch_mode, comboBox_DbgMode, comboBox_Baudrate, comboBox_DataBits, comboBox_ParityBits, comboBox_StopBits;
        private TextBox textBox_DtuId, textBox_PhonNo, textBox_HBHead, textBox_HBTime, textBox_RegHead, textBox_DFI;
        private TextBox textBox_APNGateway, textBox_APNUserName, textBox_APNPwd, textBox_AddrIpA, textBox_AddrPortA, textBox_AddrIpB, textBox_AddrPortB;
        private TextBox textBox_WakenPhNo1, textBox_WakenPhNo2, textBox_WakenPhNo3, textBox_http_url, textBox_http_head;
        private TextBox textBox_aliyun_key, textBox_mqtt_usrname, textBox_mqtt_usrpwd, textBox_mqtt_subtopic, textBox_mqtt_pubtopic;
        private TextBox textBox_GpsSendTime, textBox_WifiUserName, textBox_WifiPwd;
        private CheckBox checkBox_GpsEnable, checkBox_WifiEnable;
        private Button button_SetHBHead, button_SetHBTime, button_SetRegHead, button_SetbRegPkg, button_SetDataMd, button_GetDataMd;
        private Button button_setDataId, button_getDataId, button_set_hex2str, button_get_hex2str, button_SetWakenPhno;
        private Button button_SetHttps, button_qryHttps, button_SetHttpHead, button_QryHttpHead;
        private Button button_setMqttUser, button_qryMqttUser, button_setMqttTopic, button_qryMqttTopic;
        private Button button_SetGpsCfg, button_GetGpsCfg, button_WifiSet, button_WifiQuery, button_WifiSearch, button_SetChMode, button_GetChMode;
        private Button button_SaveAll, button_ParamScriptLoad, button_SetAll, button_ParamGetAndSave, button_enter_cfgmode, button_DtuRestart, button_DtuReset;

        private void InitializeComponent()
        {
            string[] bauds = { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" };
            string[] parities = { "None", "Odd", "Even", "Mark", "Space" };
            this.components = new System.ComponentModel.Container();
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.cfg_mode_timer = new Timer(this.components);
            this.cfg_mode_timer.Tick += new EventHandler(this.cfg_mode_timer_Tick);
            this.one_key_set_timer = new Timer(this.components);
            this.one_key_set_timer.Tick += new EventHandler(this.one_key_set_timer_Tick);
            this.receive_timer = new Timer(this.components);
            this.receive_timer.Interval = 100;
            this.receive_timer.Tick += new EventHandler(this.receive_timer_Tick);
            this.saveFileDialog_recv = new SaveFileDialog();

            this.PortName_ComboBox = NewCombo(110, -1, false);
            this.BaudRate_ComboBox = NewCombo(70, 3, false, bauds);
            this.DataBits_ComboBox = NewCombo(40, 3, false, "5", "6", "7", "8");
            this.Parity_ComboBox = NewCombo(60, 0, true, parities);
            this.StopBits_ComboBox = NewCombo(45, 0, false, "1", "1.5", "2");
            this.OpenClose_Button = NewButton("打开串口", this.OpenClose_Button_Click);
            this.Receive_TextBox = NewTextBox(470, "", 250);
            this.button_savelog = NewButton("保存日志", this.button_savelog_Click);
            this.SendString_TextBox = NewTextBox(470, "", 50);
            this.SendString_TextBox.KeyDown += new KeyEventHandler(this.SendString_TextBox_KeyDown);
            this.SendHex_TextBox = NewTextBox(470, "");
            this.HexSend_CheckBox = new CheckBox { Text = "HEX发送", AutoSize = true };
            this.Send_Button = NewButton("发送", this.Send_Button_Click);
            this.button_SendClear = NewButton("清空", this.button_SendClear_Click);
            this.SendCount_Label = new Label { Text = "0", AutoSize = true, Margin = new Padding(3, 8, 3, 0) };

            this.button_GetCreg = NewButton("注册状态", this.button_GetCreg_Click);
            this.button_GetGpsInfo = NewButton("GPS信息", this.button_GetGpsInfo_Click);
            this.button_GetSimState = NewButton("SIM卡状态", this.button_GetSimState_Click);
            this.button_GetNetType = NewButton("网络类型", this.button_GetNetType_Click);
            this.button_getICCID = NewButton("ICCID", this.button_getICCID_Click);
            this.button_getDtuState = NewButton("DTU状态", this.button_getDtuState_Click);
            this.button_getDtuInfo = NewButton("设备信息", this.button_getDtuInfo_Click);
            this.button_getImei = NewButton("IMEI", this.button_getImei_Click);
            this.textBox_SmsPhNo = NewTextBox(110, "");
            this.comboBox_SmsType = NewCombo(90, 0, true, "0 文本", "1 UTF-16BE", "2");
            this.textBox_SendSmsData = NewTextBox(380, "", 40);
            this.textBox_SendSmsData.KeyDown += new KeyEventHandler(this.textBox_SendSmsData_KeyDown);
            this.button_SendSms = NewButton("发送短信", this.button_SendSms_Click);
            this.textBox_customCmd = NewTextBox(380, "", 60);
            this.textBox_customCmd.KeyDown += new KeyEventHandler(this.textBox_customCmd_KeyDown);
            this.button_sendCustomCmd = NewButton("发送命令", this.button_sendCustomCmd_Click);

            this.comboBox_WorkMode = NewCombo(90, 1, true, "0", "1", "2", "3", "8 STCP", "9 MQTT", "10 ALIYUN", "11 MQTTS", "12 HTTPC", "13 HTTPD", "17 UDP");
            this.comboBox_OnlineMode = NewCombo(45, 1, true, "0", "1");
            this.textBox_DtuId = NewTextBox(130, "IMEI");
            this.textBox_PhonNo = NewTextBox(110, "");
            this.textBox_HBHead = NewTextBox(80, "$$$");
            this.button_SetHBHead = NewButton("设置", this.button_SetHBHead_Click);
            this.textBox_HBTime = NewTextBox(50, "60");
            this.button_SetHBTime = NewButton("设置", this.button_SetHBTime_Click);
            this.textBox_RegHead = NewTextBox(80, "@@@");
            this.button_SetRegHead = NewButton("设置", this.button_SetRegHead_Click);
            this.comboBox_bRegPkg = NewCombo(45, 1, true, "0", "1");
            this.button_SetbRegPkg = NewButton("设置", this.button_SetbRegPkg_Click);
            this.textBox_DFI = NewTextBox(50, "100");
            this.comboBox_DataMd = NewCombo(45, 0, true, "0", "1");
            this.button_SetDataMd = NewButton("设置", this.button_SetDataMd_Click);
            this.button_GetDataMd = NewButton("查询", this.button_GetDataMd_Click);
            this.comboBox_dataId = NewCombo(45, 0, true, "0", "1");
            this.button_setDataId = NewButton("设置", this.button_setDataId_Click);
            this.button_getDataId = NewButton("查询", this.button_getDataId_Click);
            this.comboBox_hex2str = NewCombo(45, 0, true, "0", "1");
            this.button_set_hex2str = NewButton("设置", this.button_set_hex2str_Click);
            this.button_get_hex2str = NewButton("查询", this.button_get_hex2str_Click);
            this.textBox_APNGateway = NewTextBox(100, "cmnet");
            this.textBox_APNUserName = NewTextBox(100, "");
            this.textBox_APNPwd = NewTextBox(100, "");
            this.comboBox_AddrTypeA = NewCombo(45, 0, true, "0", "1");
            this.textBox_AddrIpA = NewTextBox(180, "");
            this.textBox_AddrPortA = NewTextBox(60, "");
            this.comboBox_AddrTypeB = NewCombo(45, 0, true, "0", "1");
            this.textBox_AddrIpB = NewTextBox(180, "");
            this.textBox_AddrPortB = NewTextBox(60, "");
            this.textBox_WakenPhNo1 = NewTextBox(110, "");
            this.textBox_WakenPhNo2 = NewTextBox(110, "");
            this.textBox_WakenPhNo3 = NewTextBox(110, "");
            this.button_SetWakenPhno = NewButton("设置", this.button_SetWakenPhno_Click);
            this.comboBox_http_type = NewCombo(45, 0, true, "0", "1");
            this.comboBox_http_output_head = NewCombo(45, 0, true, "0", "1");
            this.textBox_http_url = NewTextBox(220, "");
            this.button_SetHttps = NewButton("设置", this.button_SetHttps_Click);
            this.button_qryHttps = NewButton("查询", this.button_qryHttps_Click);
            this.textBox_http_head = NewTextBox(360, "", 40);
            this.button_SetHttpHead = NewButton("设置", this.button_SetHttpHead_Click);
            this.button_QryHttpHead = NewButton("查询", this.button_QryHttpHead_Click);
            this.textBox_aliyun_key = NewTextBox(120, "");
            this.textBox_mqtt_usrname = NewTextBox(120, "");
            this.textBox_mqtt_usrpwd = NewTextBox(120, "");
            this.button_setMqttUser = NewButton("设置", this.button_setMqttUser_Click);
            this.button_qryMqttUser = NewButton("查询", this.button_qryMqttUser_Click);
            this.textBox_mqtt_subtopic = NewTextBox(160, "");
            this.textBox_mqtt_pubtopic = NewTextBox(160, "");
            this.button_setMqttTopic = NewButton("设置", this.button_setMqttTopic_Click);
            this.button_qryMqttTopic = NewButton("查询", this.button_qryMqttTopic_Click);
            this.checkBox_GpsEnable = new CheckBox { Text = "GPS", AutoSize = true };
            this.checkBox_GpsEnable.CheckedChanged += new EventHandler(this.checkBox_GpsEnable_CheckedChanged);
            this.comboBox_GpsMode = NewCombo(45, 1, true, "0", "1");
            this.textBox_GpsSendTime = NewTextBox(50, "5");
            this.button_SetGpsCfg = NewButton("设置", this.button_SetGpsCfg_Click);
            this.button_GetGpsCfg = NewButton("查询", this.button_GetGpsCfg_Click);
            this.checkBox_WifiEnable = new CheckBox { Text = "WiFi", AutoSize = true };
            this.checkBox_WifiEnable.CheckedChanged += new EventHandler(this.checkBox_WifiEnable_CheckedChanged);
            this.textBox_WifiUserName = NewTextBox(110, "");
            this.textBox_WifiPwd = NewTextBox(110, "");
            this.button_WifiSet = NewButton("设置", this.button_WifiSet_Click);
            this.button_WifiQuery = NewButton("查询", this.button_WifiQuery_Click);
            this.button_WifiSearch = NewButton("搜索", this.button_WifiSearch_Click);
            this.comboBox_ch_mode = NewCombo(45, 1, true, "0", "1");
            this.button_SetChMode = NewButton("设置", this.button_SetChMode_Click);
            this.button_GetChMode = NewButton("查询", this.button_GetChMode_Click);
            this.comboBox_DbgMode = NewCombo(45, 0, true, "0", "1");
            this.comboBox_Baudrate = NewCombo(70, 3, false, bauds);
            this.comboBox_DataBits = NewCombo(40, 1, false, "7", "8");
            this.comboBox_ParityBits = NewCombo(60, 0, true, parities);
            this.comboBox_StopBits = NewCombo(40, 0, false, "1", "2");
            this.button_SaveAll = NewButton("保存脚本", this.button_SaveAll_Click);
            this.button_ParamScriptLoad = NewButton("加载脚本", this.button_ParamScriptLoad_Click);
            this.button_SetAll = NewButton("一键配置", this.button_SetAll_Click);
            this.button_ParamGetAndSave = NewButton("脚本一键配置", this.button_ParamGetAndSave_Click);
            this.button_enter_cfgmode = NewButton("上电进入配置模式", this.button_enter_cfgmode_Click);
            this.button_DtuRestart = NewButton("重启DTU", this.button_DtuRestart_Click);
            this.button_DtuReset = NewButton("恢复默认", this.button_DtuReset_Click);

            // GPS、WiFi 控件在勾选前不可用
            this.checkBox_GpsEnable_CheckedChanged(this, EventArgs.Empty);
            this.checkBox_WifiEnable_CheckedChanged(this, EventArgs.Empty);

            FlowLayoutPanel pcPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            AddRow(pcPanel, "串口", this.PortName_ComboBox, this.BaudRate_ComboBox, this.DataBits_ComboBox, this.Parity_ComboBox, this.StopBits_ComboBox, this.OpenClose_Button);
            AddRow(pcPanel, "接收", this.button_savelog);
            pcPanel.Controls.Add(this.Receive_TextBox);
            AddRow(pcPanel, "发送", this.HexSend_CheckBox, this.Send_Button, this.button_SendClear, new Label { Text = "发送字节:", AutoSize = true, Margin = new Padding(3, 8, 0, 0) }, this.SendCount_Label);
            pcPanel.Controls.Add(this.SendString_TextBox);
            pcPanel.Controls.Add(this.SendHex_TextBox);
            AddRow(pcPanel, "查询", this.button_GetCreg, this.button_GetGpsInfo, this.button_GetSimState, this.button_GetNetType);
            AddRow(pcPanel, "", this.button_getICCID, this.button_getDtuState, this.button_getDtuInfo, this.button_getImei);
            AddRow(pcPanel, "短信号码", this.textBox_SmsPhNo, this.comboBox_SmsType, this.button_SendSms);
            AddRow(pcPanel, "短信内容", this.textBox_SendSmsData);
            AddRow(pcPanel, "DTU命令", this.textBox_customCmd, this.button_sendCustomCmd);

            FlowLayoutPanel paramPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            AddRow(paramPanel, "工作模式", this.comboBox_WorkMode, Caption("在线模式"), this.comboBox_OnlineMode, Caption("DTU ID"), this.textBox_DtuId, Caption("手机号"), this.textBox_PhonNo);
            AddRow(paramPanel, "心跳包头", this.textBox_HBHead, this.button_SetHBHead, Caption("心跳时间"), this.textBox_HBTime, this.button_SetHBTime);
            AddRow(paramPanel, "注册包头", this.textBox_RegHead, this.button_SetRegHead, Caption("注册包"), this.comboBox_bRegPkg, this.button_SetbRegPkg);
            AddRow(paramPanel, "分发间隔", this.textBox_DFI, Caption("数据模式"), this.comboBox_DataMd, this.button_SetDataMd, this.button_GetDataMd);
            AddRow(paramPanel, "数据ID", this.comboBox_dataId, this.button_setDataId, this.button_getDataId, Caption("HEX转字符"), this.comboBox_hex2str, this.button_set_hex2str, this.button_get_hex2str);
            AddRow(paramPanel, "APN", this.textBox_APNGateway, Caption("用户名"), this.textBox_APNUserName, Caption("密码"), this.textBox_APNPwd);
            AddRow(paramPanel, "主中心", this.comboBox_AddrTypeA, this.textBox_AddrIpA, Caption("端口"), this.textBox_AddrPortA);
            AddRow(paramPanel, "副中心", this.comboBox_AddrTypeB, this.textBox_AddrIpB, Caption("端口"), this.textBox_AddrPortB);
            AddRow(paramPanel, "唤醒号码", this.textBox_WakenPhNo1, this.textBox_WakenPhNo2, this.textBox_WakenPhNo3, this.button_SetWakenPhno);
            AddRow(paramPanel, "HTTP类型/输出头", this.comboBox_http_type, this.comboBox_http_output_head, Caption("URL"), this.textBox_http_url, this.button_SetHttps, this.button_qryHttps);
            AddRow(paramPanel, "HTTP头", this.textBox_http_head, this.button_SetHttpHead, this.button_QryHttpHead);
            AddRow(paramPanel, "阿里云Key", this.textBox_aliyun_key, Caption("MQTT用户"), this.textBox_mqtt_usrname, Caption("密码"), this.textBox_mqtt_usrpwd, this.button_setMqttUser, this.button_qryMqttUser);
            AddRow(paramPanel, "订阅主题", this.textBox_mqtt_subtopic, Caption("发布主题"), this.textBox_mqtt_pubtopic, this.button_setMqttTopic, this.button_qryMqttTopic);
            AddRow(paramPanel, null, this.checkBox_GpsEnable, Caption("模式"), this.comboBox_GpsMode, Caption("发送间隔"), this.textBox_GpsSendTime, this.button_SetGpsCfg, this.button_GetGpsCfg);
            AddRow(paramPanel, null, this.checkBox_WifiEnable, Caption("名称"), this.textBox_WifiUserName, Caption("密码"), this.textBox_WifiPwd, this.button_WifiSet, this.button_WifiQuery, this.button_WifiSearch);
            AddRow(paramPanel, "数据通道", this.comboBox_ch_mode, this.button_SetChMode, this.button_GetChMode, Caption("调试模式"), this.comboBox_DbgMode);
            AddRow(paramPanel, "DTU串口", this.comboBox_Baudrate, this.comboBox_DataBits, this.comboBox_ParityBits, this.comboBox_StopBits);
            AddRow(paramPanel, null, this.button_SaveAll, this.button_ParamScriptLoad, this.button_SetAll, this.button_ParamGetAndSave);
            AddRow(paramPanel, null, this.button_enter_cfgmode, this.button_DtuRestart, this.button_DtuReset);

            TableLayoutPanel mainPanel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 560));
            mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            mainPanel.Controls.Add(new GroupBox { Text = "PC串口", Dock = DockStyle.Fill, Controls = { pcPanel } }, 0, 0);
            mainPanel.Controls.Add(new GroupBox { Text = "参数配置", Dock = DockStyle.Fill, Controls = { paramPanel } }, 1, 0);
            this.Controls.Add(mainPanel);
            this.ClientSize = new Size(1360, 800);
            this.Text = "串口调试工具";
        }

        private static Button NewButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        private static ComboBox NewCombo(int width, int index, bool list, params string[] items)
        {
            ComboBox comboBox = new ComboBox { Width = width, DropDownStyle = list ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown };
            comboBox.Items.AddRange(items);
            comboBox.SelectedIndex = index;
            return comboBox;
        }

        private static TextBox NewTextBox(int width, string text, int height = 0)
        {
            TextBox textBox = new TextBox { Width = width, Text = text };
            if (height > 0)
            {
                textBox.Multiline = true;
                textBox.ScrollBars = ScrollBars.Vertical;
                textBox.Height = height;
            }
            return textBox;
        }

        private static Label Caption(string text)
        {
            return new Label { Text = text, AutoSize = true, Margin = new Padding(6, 8, 0, 0) };
        }

        private static void AddRow(Control parent, string caption, params Control[] controls)
        {
            FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(0) };
            if (caption != null)
            {
                row.Controls.Add(Caption(caption));
            }
            row.Controls.AddRange(controls);
            parent.Controls.Add(row);
        }
    }
}
