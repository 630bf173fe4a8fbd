// Stand-in for Telerik UI for ASP.NET AJAX (all but the grid): System.Web controls rendering plain HTML, no Telerik client side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadCodeBlock : Control { }

    public class RadScriptManager : ScriptManager { }

    public class RadAjaxLoadingPanel : WebControl
    {
        /// <summary>
        /// Renders nothing, while the library's panel shows a loading indicator during AJAX
        /// requests.
        /// </summary>
        protected override void Render(HtmlTextWriter writer) { }
    }

    public class RadWindowManager : WebControl
    {
        RadWindowCollection windows;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadWindowCollection Windows { get { return windows ?? (windows = new RadWindowCollection(this)); } }

        protected override void Render(HtmlTextWriter writer) { RenderChildren(writer); }
    }

    public class RadWindowCollection : Collection<RadWindow>
    {
        readonly Control owner;

        internal RadWindowCollection(Control owner) { this.owner = owner; }

        protected override void InsertItem(int index, RadWindow item)
        {
            base.InsertItem(index, item);
            owner.Controls.Add(item);
        }
    }

    public class RadWindow : WebControl
    {
        public RadWindow() : base(HtmlTextWriterTag.Div) { }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate ContentTemplate { get; set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (ContentTemplate != null)
                ContentTemplate.InstantiateIn(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            // Always rendered hidden, with no client script to open it. The library's RadWindow is
            // shown as a popup through its client-side API.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
        }
    }

    public delegate void AjaxRequestEventHandler(object sender, AjaxRequestEventArgs e);

    public class AjaxRequestEventArgs : EventArgs
    {
        public AjaxRequestEventArgs(string argument) { Argument = argument; }

        public string Argument { get; private set; }
    }

    public class RadAjaxManager : WebControl, IPostBackEventHandler
    {
        public List<string> ResponseScripts { get; } = new List<string>();

        public event AjaxRequestEventHandler AjaxRequest;

        public static RadAjaxManager GetCurrent(Page page) { return (RadAjaxManager)page.Items[typeof(RadAjaxManager)]; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.Items[typeof(RadAjaxManager)] = this;
            Page.PreRenderComplete += delegate
            {
                for (int i = 0; i < ResponseScripts.Count; i++)
                    ScriptManager.RegisterStartupScript(Page, typeof(RadAjaxManager), "ResponseScript" + i, ResponseScripts[i], true);
            };
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.GetPostBackEventReference(this, "");
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // ajaxRequest posts the whole page back through __doPostBack, and ResponseScripts run
            // as startup scripts after that full reload. The library's manager sends an AJAX
            // request and updates only the controls it is configured for.
            writer.Write("<script type=\"text/javascript\">function ajaxRequest(arg){ __doPostBack('" + UniqueID + "', arg); }</script>");
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (AjaxRequest != null)
                AjaxRequest(this, new AjaxRequestEventArgs(eventArgument));
        }
    }

    public enum ButtonToggleType { None, CheckBox, Radio }

    /// <summary>
    /// Renders a native input of type button, checkbox or radio instead of the library's styled
    /// button markup.
    /// </summary>
    public class RadButton : CheckBox, IPostBackDataHandler
    {
        public ButtonToggleType ToggleType { get; set; }

        public string GroupName { get; set; }

        string PostName
        {
            get
            {
                return ToggleType == ButtonToggleType.Radio && !string.IsNullOrEmpty(GroupName)
                    ? UniqueID.Substring(0, UniqueID.LastIndexOf('$') + 1) + GroupName : UniqueID;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (ToggleType != ButtonToggleType.None)
                Page.RegisterRequiresPostBack(this);
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (ToggleType == ButtonToggleType.None)
                return false;
            bool posted = ToggleType == ButtonToggleType.Radio ? postCollection[PostName] == UniqueID : postCollection[UniqueID] != null;
            if (posted == Checked)
                return false;
            Checked = posted;
            return true;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { OnCheckedChanged(EventArgs.Empty); }

        protected override void Render(HtmlTextWriter writer)
        {
            bool toggle = ToggleType != ButtonToggleType.None;
            string click = Attributes["onclick"];
            if (toggle && AutoPostBack)
                click = (click == null ? "" : click + ";") + Page.ClientScript.GetPostBackEventReference(this, "");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, !toggle ? "button" : ToggleType == ButtonToggleType.Radio ? "radio" : "checkbox");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, PostName);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, toggle ? UniqueID : Text);
            if (toggle && Checked)
                writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
            if (!string.IsNullOrEmpty(click))
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, click);
            foreach (string key in Attributes.Keys)
                if (!string.Equals(key, "onclick", StringComparison.OrdinalIgnoreCase))
                    writer.AddAttribute(key, Attributes[key]);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            if (toggle && !string.IsNullOrEmpty(Text))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
                writer.RenderBeginTag(HtmlTextWriterTag.Label);
                writer.WriteEncodedText(Text);
                writer.RenderEndTag();
            }
        }
    }

    public class RadComboBoxItem
    {
        bool selected;

        public RadComboBoxItem() { }

        public RadComboBoxItem(string text, string value)
        {
            Text = text;
            Value = value;
        }

        internal RadComboBoxItemCollection Owner { get; set; }

        public string Text { get; set; } = "";

        public string Value { get; set; } = "";

        public bool Selected
        {
            get { return selected; }
            set
            {
                if (value && Owner != null)
                    foreach (RadComboBoxItem item in Owner)
                        item.selected = false;
                selected = value;
            }
        }
    }

    public class RadComboBoxItemCollection : Collection<RadComboBoxItem>
    {
        protected override void InsertItem(int index, RadComboBoxItem item)
        {
            item.Owner = this;
            base.InsertItem(index, item);
        }

        public RadComboBoxItem FindItemByValue(string value) { return this.FirstOrDefault(i => i.Value == value); }
    }

    public delegate void RadComboBoxSelectedIndexChangedEventHandler(object sender, RadComboBoxSelectedIndexChangedEventArgs e);

    public class RadComboBoxSelectedIndexChangedEventArgs : EventArgs
    {
        public RadComboBoxSelectedIndexChangedEventArgs(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }

    public class RadComboBox : WebControl, IPostBackDataHandler
    {
        /// <summary>
        /// Renders a plain HTML select, without the typing, filtering and load-on-demand that the
        /// library's combo box offers.
        /// </summary>
        public RadComboBox() : base(HtmlTextWriterTag.Select) { }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadComboBoxItemCollection Items { get; } = new RadComboBoxItemCollection();

        public object DataSource { get; set; }

        public string DataTextField { get; set; }

        public string DataValueField { get; set; }

        public bool AppendDataBoundItems { get; set; }

        public bool AutoPostBack { get; set; }

        public event RadComboBoxSelectedIndexChangedEventHandler SelectedIndexChanged;

        public RadComboBoxItem SelectedItem { get { return Items.FirstOrDefault(i => i.Selected) ?? Items.FirstOrDefault(); } }

        public string SelectedValue { get { return SelectedItem == null ? "" : SelectedItem.Value; } }

        public RadComboBoxItem FindItemByValue(string value) { return Items.FindItemByValue(value); }

        public void ClearSelection()
        {
            foreach (RadComboBoxItem item in Items)
                item.Selected = false;
        }

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            if (DataSource == null)
                return;
            if (!AppendDataBoundItems)
                Items.Clear();
            foreach (object o in (IEnumerable)DataSource)
                Items.Add(new RadComboBoxItem(Field(o, DataTextField), Field(o, DataValueField)));
        }

        static string Field(object o, string field)
        {
            return string.IsNullOrEmpty(field) ? o.ToString() : DataBinder.Eval(o, field, "{0}");
        }

        protected override object SaveViewState()
        {
            return new object[] { base.SaveViewState(), Items.Select(i => i.Text).ToArray(), Items.Select(i => i.Value).ToArray(),
                Items.IndexOf(Items.FirstOrDefault(i => i.Selected)) };
        }

        protected override void LoadViewState(object savedState)
        {
            var state = (object[])savedState;
            base.LoadViewState(state[0]);
            var texts = (string[])state[1];
            var values = (string[])state[2];
            Items.Clear();
            for (int i = 0; i < texts.Length; i++)
                Items.Add(new RadComboBoxItem(texts[i], values[i]));
            if ((int)state[3] >= 0)
                Items[(int)state[3]].Selected = true;
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            RadComboBoxItem item = FindItemByValue(postCollection[postDataKey]);
            if (item == null || item == SelectedItem)
                return false;
            item.Selected = true;
            return true;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, new RadComboBoxSelectedIndexChangedEventArgs(SelectedItem.Value));
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            if (AutoPostBack)
                writer.AddAttribute(HtmlTextWriterAttribute.Onchange, Page.ClientScript.GetPostBackEventReference(this, ""));
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RadComboBoxItem selected = SelectedItem;
            foreach (RadComboBoxItem item in Items)
            {
                writer.WriteBeginTag("option");
                writer.WriteAttribute("value", item.Value, true);
                if (item == selected)
                    writer.WriteAttribute("selected", "selected");
                writer.Write('>');
                writer.WriteEncodedText(item.Text);
                writer.WriteEndTag("option");
                writer.WriteLine();
            }
        }
    }

    public class RadDatePicker : WebControl, IPostBackDataHandler
    {
        /// <summary>
        /// A native date input here, without the library's popup calendar.
        /// </summary>
        public RadDatePicker() : base(HtmlTextWriterTag.Input) { }

        public DateTime? SelectedDate
        {
            get { return (DateTime?)ViewState["SelectedDate"]; }
            set { ViewState["SelectedDate"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "date");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, SelectedDate == null ? "" : SelectedDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            base.AddAttributesToRender(writer);
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            DateTime date;
            SelectedDate = DateTime.TryParseExact(postCollection[postDataKey], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                ? date : (DateTime?)null;
            // Returning false means no change event is ever raised. The library's RadDatePicker
            // raises SelectedDateChanged.
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }
    }

    /// <summary>
    /// A plain TextBox here, without the client-side numeric checks or the MinValue and MaxValue
    /// range that the library's control provides.
    /// </summary>
    public class RadNumericTextBox : TextBox
    {
        public double? Value
        {
            get
            {
                double value;
                return double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (double?)null;
            }
            set { Text = value == null ? "" : value.Value.ToString(CultureInfo.InvariantCulture); }
        }
    }

    public class RadAsyncUpload : WebControl
    {
        public RadAsyncUpload() : base(HtmlTextWriterTag.Input) { }

        /// <summary>
        /// Reads at most one file, posted with the page under this control's name. The library
        /// uploads files asynchronously to a temporary folder before the postback and can hold
        /// several.
        /// </summary>
        public UploadedFileCollection UploadedFiles
        {
            get
            {
                var files = new UploadedFileCollection();
                HttpPostedFile file = Context.Request.Files[UniqueID];
                if (file != null && !string.IsNullOrEmpty(file.FileName))
                    files.Add(new UploadedFile(file));
                return files;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.Form.Enctype = "multipart/form-data";
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "file");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            base.AddAttributesToRender(writer);
        }
    }

    public class UploadedFileCollection : List<UploadedFile> { }

    public class UploadedFile
    {
        readonly HttpPostedFile file;

        internal UploadedFile(HttpPostedFile file) { this.file = file; }

        public string GetExtension() { return Path.GetExtension(file.FileName); }

        public Stream InputStream { get { return file.InputStream; } }

        public void SaveAs(string fileName) { file.SaveAs(fileName); }
    }
}
