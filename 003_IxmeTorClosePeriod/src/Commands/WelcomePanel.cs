/*
 * Shows the wizard's welcome page, laid out from the embedded WelcomePanel.xfrm resource. Title
 * and Message are write-only and push their text into the labelTitle and labelMessage controls.
 * Every dialog message is accepted.
 */
using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.ClosePeriod.Commands
{
    /// <summary>
    /// 欢迎向导
    /// </summary>
    public class WelcomePanel : AbstractWizardPanel, IWelcomePanel
    {
        public WelcomePanel()
        {
            // The resource name must match the embedded file's namespaced path, or
            // GetManifestResourceStream returns null.
            SetupFromXmlStream(this.GetType().Assembly.GetManifestResourceStream("IxmeTor.ClosePeriod.Resources.WelcomePanel.xfrm"));
        }

        /// <summary>
        /// 接收对话框消息
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>接收成功的处理</returns>
        public override bool ReceiveDialogMessage(DialogMessage message)
        {
            return true;
        }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message
        {
            set
            {
                xmlLoader.SetValue("labelMessage", "Text", value);
            }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            set
            {
                xmlLoader.SetValue("labelTitle", "Text", value);
            }
        }
    }
}
