/*
 * Renders a web part that shows one picture chosen by number from an image library, with a
 * companion editor panel. The two personalizable properties control the rendered width and whether
 * the picture changes on every request or once per day. OnPreRender renames a legacy title and
 * asks for it to be saved when a Web Part Manager exists. RenderContents builds the image tag into
 * the shared lit buffer and writes it out.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net.NetworkInformation;
using System.Configuration;

namespace CydaLin
{
    public class SolsaLix : System.Web.UI.WebControls.WebParts.WebPart
    {
        /// <summary>
        /// Markup buffer shared by OnPreRender, which may append an error, and RenderContents,
        /// which fills and writes it.
        /// </summary>
        string lit = "";
        protected int _FrameWidth = 320;
        protected bool _EveryDay = false;

        /// <summary>
        /// Personalizable lets the Web Part Manager store the value per user or page, and
        /// WebBrowsable exposes it for editing.
        /// </summary>
        [System.Web.UI.WebControls.WebParts.Personalizable,
        System.Web.UI.WebControls.WebParts.WebDisplayName ("Image width (px)"),
        System.Web.UI.WebControls.WebParts.WebDescription("Enter the maximum picture width in pixels"),
        System.Web.UI.WebControls.WebParts.WebBrowsable(true)]
        public int FrameWidth
        {
            // get the value that was saved into the webpart manager
            get { return _FrameWidth; }
            set { _FrameWidth = value; }
        }

        [System.Web.UI.WebControls.WebParts.Personalizable,
        System.Web.UI.WebControls.WebParts.WebDisplayName("Show new Picture every day"),
        System.Web.UI.WebControls.WebParts.WebDescription("leave unticked if you want a new picture on every page refresh"),
        System.Web.UI.WebControls.WebParts.WebBrowsable(true)]
        public bool EveryDay
        {
            // get the value that was saved into the webpart manager
            get { return _EveryDay; }
            set { _EveryDay = value; }
        }

        public override EditorPartCollection CreateEditorParts()
        {
            // The editor part's ID comes from this part's ID, so each instance gets its own, e.g.
            // "WebPart1_editorPart".
            ArrayList arEditorParts = new ArrayList();

            MyEditor myEditor = new MyEditor();
            myEditor.ID = this.ID + "_editorPart";
            arEditorParts.Add(myEditor);

            return new EditorPartCollection(arEditorParts);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // This stays false if the lookup throws, so the title rename below is then not marked
            // for saving.
            bool isWebpartManagerAvailable = false;
            try
            {
                // get the Web Part Manager, which governs all WebPart operations
                System.Web.UI.WebControls.WebParts.WebPartManager WPManager =
                    System.Web.UI.WebControls.WebParts.WebPartManager.GetCurrentWebPartManager(this.Page);

                isWebpartManagerAvailable = (WPManager != null);
            }
            catch (Exception ex)
            {
                lit += "Web Part Manager:" + ex.Message;
            }

            // After the rename the condition no longer matches, so the stored title is changed
            // only once.
            if (this.Title == "AE Art Collection")
            {
                this.Title = "Art of the Day";

                if (isWebpartManagerAvailable)
                {
                    // Marks the changed title as needing to be saved by personalization.
                    SetPersonalizationDirty();
                }
            }


        }

        protected override void RenderContents(System.Web.UI.HtmlTextWriter writer)
        {
            // The picture numbers chosen below fall in the range 0 to 112.
            int maxPictureNo = 113;

            try
            {
                // generate a new random number based on the current time
                System.Random Rand = new Random(System.DateTime.Now.Millisecond);
                int Zahl = 0;

                if (_EveryDay == false)
                {
                    // just pick a random number between 0 and maxPictureNo
                    Zahl= Rand.Next(maxPictureNo);
                    
                }
                else
                { // pick a pseudo-random number based on the number of days
                  // since 1.1.1800 modulo maxPictureNo   
                  // that way the image will not change for 24 hours
                    DateTime startDate = new DateTime(1800, 1, 1);
                    System.TimeSpan diff = System.DateTime.Today.Subtract(startDate);
                    // For example, 230 elapsed days gives 230 % 113 = 4, so "4.jpg" is shown all
                    // that day.
                    Zahl = (int)(diff.TotalDays) % maxPictureNo;
                }

                // The base path is an app setting, with a built-in fallback when it is missing or
                // empty. It must end with a separator because the file name is appended directly.
                string librarydirectory = System.Configuration.ConfigurationSettings.AppSettings["AEAC_ImagePath"];
                if (string.IsNullOrEmpty(librarydirectory))
                    librarydirectory = "http://images.example/art/vg/";

                // generate the URL
                this.lit = "<img src='" + librarydirectory +
                                     Zahl + ".jpg" + "' border=0 width=" + _FrameWidth + " style='margin-top:3px'>";
            }
            catch (Exception ex)
            {
                // On failure, the error text is appended to whatever lit already holds.
                this.lit += "Error: " + ex.Message + "<br>";
            }

            // Write the HTML
            writer.Write(this.lit);
        }
    }

    /// <summary>
    /// Renders only static credit text and does not read or apply any property values.
    /// </summary>
    public class MyEditor : System.Web.UI.WebControls.WebParts.EditorPart
    {
        protected override void RenderContents(System.Web.UI.HtmlTextWriter writer)
        {
            writer.Write("&nbsp;&copy; 2010 <a href='http://vendor.example/sharepoint' title='Vendor Sharepoint Homepage'>VENDOR AG</a>");
            writer.Write("<br><span style='color:gray'>&nbsp;&nbsp;Version 1.0.1</span>");
            
        }

        public override void SyncChanges()
        {
        }

        public override bool ApplyChanges()
        {
            // Returning true tells the editor zone the (empty) apply step succeeded.
            return true;
        }
    }
}
