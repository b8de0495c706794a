// Stand-in for the Edge WebView2 control and the WebView2.DevTools.Dom context, which do not run
// here: one plain browser that runs no script and loads every address from a folder of pages on
// this machine (setting STANDIN_PAGES, default ~/.standin/pages); the address's path picks the file,
// a folder its index.html. Pages are parsed with AngleSharp.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using AngleSharp.Html.Parser;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        /// <summary>This browser runs no script: every script answers the JSON null.</summary>
        public Task<string> ExecuteScriptAsync(string script) => Task.FromResult("null");
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    /// <summary>Shows the text of the page it loaded.</summary>
    public class WebView2 : TextBox
    {
        private Uri source;

        public Func<string, bool> IsBlocked = url => false;

        public IHtmlDocument Document { get; private set; } = new HtmlParser().ParseDocument("");

        public CoreWebView2 CoreWebView2 { get; } = new CoreWebView2();

        public WebView2()
        {
            Multiline = true;
            ReadOnly = true;
            ScrollBars = ScrollBars.Both;
            Dock = DockStyle.Fill;
        }

        public Uri Source
        {
            get => source;
            set { if (!IsBlocked(value.AbsoluteUri)) Load(value); }
        }

        public void Stop() { }

        public void Reload()
        {
            if (source != null) Load(source);
        }

        private void Load(Uri uri)
        {
            var path = Path.Combine(Obsalin.App.Setting("STANDIN_PAGES", "pages"), Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
            if (Directory.Exists(path)) path = Path.Combine(path, "index.html");
            source = uri;
            Document = new HtmlParser().ParseDocument(File.Exists(path) ? File.ReadAllText(path) : "");
            Text = uri + Environment.NewLine + Document.Body?.TextContent.Trim();
        }
    }
}

namespace WebView2.DevTools.Dom
{
    using View = Microsoft.Web.WebView2.WinForms.WebView2;

    /// <summary>Reads the page that the view holds at the time of each call.</summary>
    public class WebView2DevToolsContext
    {
        internal readonly View View;

        public WebView2DevToolsContext(View view) { View = view; }

        public Task<HtmlElement> QuerySelectorAsync(string selector)
        {
            var node = View.Document.QuerySelector(selector);
            return Task.FromResult(node == null ? null : new HtmlElement(node, View));
        }

        public Task<HtmlElement[]> QuerySelectorAllAsync(string selector)
            => Task.FromResult(View.Document.QuerySelectorAll(selector).Select(n => new HtmlElement(n, View)).ToArray());

        public Task SetVisibleAsync(bool visible)
        {
            Action show = () => View.Visible = visible;
            if (View.InvokeRequired) View.Invoke(show); else show();
            return Task.CompletedTask;
        }

        public Task DisposeAsync() => Task.CompletedTask;
    }

    public class Element
    {
        protected readonly IElement Node;
        protected readonly View View;

        public Element(IElement node, View view) { Node = node; View = view; }

        public Task<string> GetOuterHtmlAsync() => Task.FromResult(Node.OuterHtml);
    }

    public class HtmlElement : Element
    {
        public HtmlElement(IElement node, View view) : base(node, view) { }

        public System.Collections.Generic.IEnumerable<HtmlElement> ChildNodes => Node.Children.Select(n => new HtmlElement(n, View));

        /// <summary>Nothing is drawn, so nothing scrolls.</summary>
        public Task ScrollIntoViewIfNeededAsync() => Task.CompletedTask;

        /// <summary>A link opens its address; other elements do nothing without script.</summary>
        public Task ClickAsync()
        {
            if (Node is IHtmlAnchorElement link && !string.IsNullOrEmpty(link.GetAttribute("href")))
                View.Source = new Uri(View.Source, link.GetAttribute("href"));
            return Task.CompletedTask;
        }
    }
}
