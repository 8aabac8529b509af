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
            OnPreRender(EventArgs.Empty);
            StringWriter html = new StringWriter();
            RenderContents(new HtmlTextWriter(html));
            return html.ToString();
        }

        public EditorPartCollection EditorParts() { return base.CreateEditorParts(); }
    }

    static int PictureNo(string html, string path, int width)
    {
        Match m = Regex.Match(html, "^<img src='" + Regex.Escape(path) + @"(\d+)\.jpg' border=0 width=" + width + " style='margin-top:3px'>$");
        Assert.True(m.Success, html);
        return int.Parse(m.Groups[1].Value);
    }

    [Fact]
    public void PictureOnEachView()
    {
        Assert.InRange(PictureNo(new HostedPart().View(), "http://localhost/pictures/", 320), 0, 112);
    }

    [Fact]
    public void PictureOfTheDay()
    {
        HostedPart part = new HostedPart { EveryDay = true, FrameWidth = 200 };
        int day = (int)DateTime.Today.Subtract(new DateTime(1800, 1, 1)).TotalDays % 113;
        Assert.Equal(day, PictureNo(part.View(), "http://localhost/pictures/", 200));
    }

    [Fact]
    public void DefaultPathWithoutSetting()
    {
        AppDomainSetup setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = "none.config" };
        AppDomain site = AppDomain.CreateDomain("site without the setting", null, setup);
        site.DoCallBack(() => AppDomain.CurrentDomain.SetData("html", new HostedPart().View()));
        PictureNo((string)site.GetData("html"), "http://images.example/art/vg/", 320);
    }

    [Theory]
    [InlineData("AE Art Collection", "Art of the Day")]
    [InlineData("My Pictures", "My Pictures")]
    public void OldTitleRenamed(string title, string shown)
    {
        HostedPart part = new HostedPart { Title = title };
        PictureNo(part.View(), "http://localhost/pictures/", 320);
        Assert.Equal(shown, part.Title);
    }

    [Fact]
    public void EditorPartWithNotice()
    {
        HostedPart part = new HostedPart { ID = "art" };
        EditorPart editor = Assert.IsType<MyEditor>(Assert.Single(part.EditorParts()));
        Assert.Equal("art_editorPart", editor.ID);
        StringWriter html = new StringWriter();
        editor.RenderControl(new HtmlTextWriter(html));
        Assert.Contains("VENDOR AG</a>", html.ToString());
        Assert.Contains("Version 1.0.1", html.ToString());
        Assert.True(editor.ApplyChanges());
    }
}
