// Stand-in for PrintCompression.dll, the product's licensing component, which is not part of
// this project. Program loads it by reflection from its own folder. It never reports a licence.
using System.Windows.Forms;

namespace PrintCompression
{
    public class Main
    {
        public Main()
        {
        }

        /// <summary>
        /// Always false: the stand-in knows of no licence, and nothing makes it true.
        /// </summary>
        public bool IsLicensed()
        {
            return false;
        }

        public void ShowLicenseDialog()
        {
            MessageBox.Show("No licence is installed.", "Licence", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
