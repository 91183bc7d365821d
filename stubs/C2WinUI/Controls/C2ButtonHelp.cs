// Stand-in for the maker's C2WinUI.Controls.C2ButtonHelp: a "Help" button that opens its help
// link in the browser.
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C2Common;

namespace C2WinUI.Controls
{
    public enum EnumButtonStyle
    {
        Normal,
        Link,
    }

    public class C2ButtonHelp : Button
    {
        public string NavigationUrl { get; set; }

        public bool Border { get; set; }

        public bool DisplayFocuseCues { get; set; }

        public PushButtonState State { get; set; }

        public EnumButtonStyle Style { get; set; }

        /// <summary>
        /// Always "Help"; a designer's text is ignored.
        /// </summary>
        public override string Text
        {
            get { return "Help"; }
            set { base.Text = "Help"; }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            try
            {
                HyperlinkNavigator.Open(NavigationUrl);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
