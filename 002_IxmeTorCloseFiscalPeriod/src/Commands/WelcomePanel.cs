/*
 * Welcome page of the wizard, whose controls are loaded from the embedded WelcomePanel.xfrm
 * resource. Title and Message are write-only and push text into the labelTitle and labelMessage
 * controls through xmlLoader. ReceiveDialogMessage accepts every message.
 */
using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.CloseFiscalPeriod.Commands {
    /// <summary>
    /// 欢迎界面.
    /// </summary>
    public class WelcomePanel : AbstractWizardPanel, IWelcomePanel {
        /// <summary>
        /// 从XML文档中获取界面控件信息.
        /// </summary>
        public WelcomePanel() {
			this.SetupFromXmlStream(this.GetType().Assembly.GetManifestResourceStream("IxmeTor.CloseFiscalPeriod.Resources.WelcomePanel.xfrm"));
		}

        /// <summary>
        /// 最后一步点击“完成”就执行的方法.
        /// </summary>
        /// <param name="message"></param>
        /// <returns>是否执行成功</returns>
        public override bool ReceiveDialogMessage(DialogMessage message) {
			return true;
		}

        /// <summary>
        /// 设置欢迎界面的欢迎信息.
        /// </summary>
        public string Message {
			set {
				xmlLoader.SetValue("labelMessage", "Text", value);
			}
		}
        /// <summary>
        /// 设置欢迎界面的标题.
        /// </summary>
        public string Title {
			set {
				xmlLoader.SetValue("labelTitle", "Text", value);
			}
		}
    }
}
