/*
 * Builds its controls on construction; OK and Cancel close the dialog with that result.
 */
using System.Windows.Forms;

namespace 串口调试工具
{
    /// <summary>
    /// 输入DTU密码对话框，button_DtuReset_Click 填写其文字并显示。
    /// </summary>
    public partial class InputPwd : Form
    {
        public InputPwd()
        {
            InitializeComponent();
        }
    }
}
