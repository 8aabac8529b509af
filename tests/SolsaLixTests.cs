/*
 * Tests the part the way a host page drives it. The nested subclass runs PreRender and then
 * RenderContents, and it exposes the protected editor-part factory. PictureNo checks that the
 * output is a single img tag and returns its picture number. Tests whose results depend on the
 * config file run in a separate AppDomain made by InSite and pass their results back as domain
 * data.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using CydaLin;
using Xunit;

public class SolsaLixTests
{
    // The part as a host page runs it: PreRender, then its contents rendered
    class HostedPart : SolsaLix
    {
        public string View()
        {
            // Same order as the host page: PreRender first, then the contents.
            OnPreRender(EventArgs.Empty);
            StringWriter html = new StringWriter();
            RenderContents(new HtmlTextWriter(html));
            return html.ToString();
        }

        public EditorPartCollection EditorParts() { return base.CreateEditorParts(); }
    }

    static int PictureNo(string html, string path, int width)
    {
        // Anchored at both ends, so the whole output must be exactly one img tag; for example,
        // '.../pictures/17.jpg' at width 320 yields 17.
        Match m = Regex.Match(html, "^<img src='" + Regex.Escape(path) + @"(\d+)\.jpg' border=0 width=" + width + " style='margin-top:3px'>$");
        Assert.True(m.Success, html);
        return int.Parse(m.Groups[1].Value);
    }

    [Fact]
    public void PictureOnEachView()
    {
        // The range 0 to 112 covers the 113 values the daily formula below can give.
        Assert.InRange(PictureNo(new HostedPart().View(), "http://localhost/pictures/", 320), 0, 112);
    }

    [Fact]
    public void PictureOfTheDay()
    {
        HostedPart part = new HostedPart { EveryDay = true, FrameWidth = 200 };
        // Whole days since the base date, modulo 113, so the number repeats every 113 days; for
        // example, 227 days gives 1.
        int day = (int)DateTime.Today.Subtract(new DateTime(1800, 1, 1)).TotalDays % 113;
        Assert.Equal(day, PictureNo(part.View(), "http://localhost/pictures/", 200));
    }

    // Runs in a site of its own: under Mono, once System.Web starts (an editor part with an ID
    // rendered), a process reads no more appSettings from its config file
    static AppDomain InSite(string configurationFile, CrossAppDomainDelegate run)
    {
        AppDomainSetup setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configurationFile };
        AppDomain site = AppDomain.CreateDomain(configurationFile, null, setup);
        site.DoCallBack(run);
        return site;
    }

    [Fact]
    public void DefaultPathWithoutSetting()
    {
        // The view is stored as domain data because a local set inside the other domain is not
        // visible here.
        AppDomain site = InSite("none.config", () => AppDomain.CurrentDomain.SetData("html", new HostedPart().View()));
        PictureNo((string)site.GetData("html"), "http://images.example/art/vg/", 320);
    }

    [Theory]
    [InlineData("AE Art Collection", "Art of the Day")]
    [InlineData("My Pictures", "My Pictures")]
    public void OldTitleRenamed(string title, string shown)
    {
        HostedPart part = new HostedPart { Title = title };
        PictureNo(part.View(), "http://localhost/pictures/", 320);
        // Only the exact old title is replaced; any other title is kept.
        Assert.Equal(shown, part.Title);
    }

    [Fact]
    public void EditorPartWithNotice()
    {
        AppDomain site = InSite("Tests.dll.config", () =>
        {
            HostedPart part = new HostedPart { ID = "art" };
            EditorPartCollection editors = part.EditorParts();
            EditorPart editor = editors[0];
            StringWriter html = new StringWriter();
            editor.RenderControl(new HtmlTextWriter(html));
            // Joined into one string so that a single plain value crosses back between domains.
            AppDomain.CurrentDomain.SetData("editor", editors.Count + " " + editor.GetType().Name + " " + editor.ID + " " + editor.ApplyChanges());
            AppDomain.CurrentDomain.SetData("html", html.ToString());
        });
        // The editor's ID is the part's ID followed by _editorPart.
        Assert.Equal("1 MyEditor art_editorPart True", site.GetData("editor"));
        Assert.Contains("VENDOR AG</a>", (string)site.GetData("html"));
        Assert.Contains("Version 1.0.1", (string)site.GetData("html"));
    }
}
