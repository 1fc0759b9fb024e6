using System.Windows.Forms;

namespace AzureExplorerApp
{
    /// <summary>
    /// Tells that a newer version exists. The download button closes it with DialogResult.Abort;
    /// the other button goes on to the main window.
    /// </summary>
    public partial class frmNewVer : Form
    {
        public frmNewVer()
        {
            InitializeComponent();
        }
    }
}
