using System.Windows.Forms;

using RentaZa.TracerDAQ.Instruments;

namespace TracerDAQ.Applications
{
    /// <summary>
    /// Summary description for RateGeneratorDisplayConfigEditor.
    /// </summary>
    public class RateGeneratorDisplayConfigEditor : FunctionGeneratorDisplayConfigEditor
    {
        #region Private Member Variables
        /// <summary>
        /// These private fields are separate from the base class's private fields of the same
        /// names; the base constructor fills only its own, and the base handlers never read these.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private RateGenerator m_RateGenerator;
        private string m_TempDirectory;          // temp directory to store config files
        protected bool m_formLoading = false;   // mask variable for the OnLoad event
        protected bool m_selectingLanes = false; // mask variable for the output lanes form
        #endregion

        #region Construction and Destruction
        /// <summary>
        /// run-time constructor
        /// </summary>
        public RateGeneratorDisplayConfigEditor(RateGenerator rateGenerator, RateGeneratorForm owner)
            : base(rateGenerator, owner)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // This class's container is disposed first; base.Dispose then releases the base
            // container and the form itself.
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
