// Stand-in for Gui.Wizard (a WinForms wizard control): Wizard is a UserControl that shows one WizardPage at a time
// above Back / Next / Finish / Cancel buttons; InfoPage is a page that shows a title, a description and up to four
// steps as text.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Gui.Wizard
{
    public class WizardPage : Panel
    {
        public WizardPage()
        {
            Dock = DockStyle.Fill;
        }

        /// <summary>Marks the page after which the wizard can finish.</summary>
        public bool IsFinishPage { get; set; }
    }

    public class InfoPage : WizardPage
    {
        private readonly System.Windows.Forms.Label _title = new System.Windows.Forms.Label();
        private readonly System.Windows.Forms.Label _body = new System.Windows.Forms.Label();
        private string _description, _stepsTitle, _step1, _step2, _step3, _step4, _futherDescription, _nextStepText;

        public InfoPage()
        {
            _title.Dock = DockStyle.Top;
            _title.Height = 32;
            _title.Font = new Font(Font.FontFamily, 12f, FontStyle.Bold);
            _body.Dock = DockStyle.Fill;
            Controls.Add(_body);
            Controls.Add(_title);
        }

        public string PageTitle
        {
            get { return _title.Text; }
            set { _title.Text = value; }
        }

        public string Description { get { return _description; } set { _description = value; _ShowText(); } }
        public string StepsTitle { get { return _stepsTitle; } set { _stepsTitle = value; _ShowText(); } }
        public string Step1 { get { return _step1; } set { _step1 = value; _ShowText(); } }
        public string Step2 { get { return _step2; } set { _step2 = value; _ShowText(); } }
        public string Step3 { get { return _step3; } set { _step3 = value; _ShowText(); } }
        public string Step4 { get { return _step4; } set { _step4 = value; _ShowText(); } }
        public string FutherDescription { get { return _futherDescription; } set { _futherDescription = value; _ShowText(); } }
        public string NextStepText { get { return _nextStepText; } set { _nextStepText = value; _ShowText(); } }

        private void _ShowText()
        {
            List<string> lines = new List<string>();
            foreach (string text in new[] { _description, _stepsTitle, _step1, _step2, _step3, _step4, _futherDescription, _nextStepText })
            {
                if (!string.IsNullOrEmpty(text))
                    lines.Add(text);
            }
            _body.Text = string.Join(Environment.NewLine + Environment.NewLine, lines);
        }
    }

    public class Wizard : UserControl
    {
        private readonly System.Windows.Forms.Panel _pageArea = new System.Windows.Forms.Panel();
        private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel();
        private readonly Button _back = new Button(), _next = new Button(), _cancel = new Button();
        private int _index = -1;

        public Wizard()
        {
            _pageArea.Dock = DockStyle.Fill;
            _buttons.Dock = DockStyle.Bottom;
            _buttons.Height = 36;
            _buttons.FlowDirection = FlowDirection.RightToLeft;
            _cancel.Text = "Cancel";
            _next.Text = "Next >";
            _back.Text = "< Back";
            _buttons.Controls.AddRange(new Control[] { _cancel, _next, _back });
            _back.Click += (s, e) => Back();
            _next.Click += (s, e) => Next();
            _cancel.Click += (s, e) => { if (CloseFromCancel != null) CloseFromCancel(this, EventArgs.Empty); };
            Controls.Add(_pageArea);
            Controls.Add(_buttons);
        }

        /// <summary>The pages, in the order the wizard shows them.</summary>
        public List<WizardPage> Pages { get; } = new List<WizardPage>();

        public WizardPage Page
        {
            get { return _index >= 0 && _index < Pages.Count ? Pages[_index] : null; }
        }

        /// <summary>Raised when the user leaves the page that is shown, with the page about to be shown.</summary>
        public event EventHandler PageChanged;

        /// <summary>Raised when Next is pressed on the last page or a finish page.</summary>
        public event EventHandler Finish;

        public event EventHandler CloseFromCancel;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_index < 0 && Pages.Count > 0)
                _ShowPage(0);
        }

        public void Next()
        {
            if (Page != null && (Page.IsFinishPage || _index == Pages.Count - 1))
            {
                if (Finish != null)
                    Finish(this, EventArgs.Empty);
                return;
            }
            _ShowPage(_index + 1);
        }

        public void Back()
        {
            if (_index > 0)
                _ShowPage(_index - 1);
        }

        private void _ShowPage(int index)
        {
            _index = index;
            _pageArea.Controls.Clear();
            _pageArea.Controls.Add(Pages[index]);
            _back.Enabled = index > 0;
            _next.Text = Pages[index].IsFinishPage || index == Pages.Count - 1 ? "Finish" : "Next >";
            if (PageChanged != null)
                PageChanged(this, EventArgs.Empty);
        }
    }
}
