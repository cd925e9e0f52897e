// Stand-in for the MstHtmlEditor control, the HTML editor that the communication dialogs of
// 023 NorbeLor and 039 RelateTAPI place on their forms. It is a multi-line text box that shows
// and edits the document's HTML as text; the callers only set and read DocumentHTML.
namespace MstHtmlEditor
{
    using System.Windows.Forms;

    public class MstHtmlEditor : TextBox
    {
        public MstHtmlEditor()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Both;
            WordWrap = true;
        }

        /// <summary>
        /// The whole document as HTML.
        /// </summary>
        public string DocumentHTML
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
