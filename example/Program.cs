// Does the host page's part: gives the web part its saved settings, runs its PreRender,
// renders it, then renders its editor parts as the page does in edit mode.
// Usage: mono Example.exe [FrameWidth] [EveryDay] [Title]
using System;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using CydaLin;

class Program
{
    static void Main(string[] args)
    {
        SolsaLix part = new SolsaLix();
        part.ID = "artOfTheDay";
        if (args.Length > 0) part.FrameWidth = int.Parse(args[0]);
        if (args.Length > 1) part.EveryDay = bool.Parse(args[1]);
        part.Title = args.Length > 2 ? args[2] : "AE Art Collection";

        HtmlTextWriter writer = new HtmlTextWriter(Console.Out);
        // PreRender must run before rendering and before Title is printed, because it renames the
        // default title "AE Art Collection" to "Art of the Day".
        Call(part, "OnPreRender", EventArgs.Empty);
        // Mono's WebPart can't render its frame, so the contents are rendered as the page would
        Call(part, "RenderContents", writer);
        writer.WriteLine();
        writer.WriteLine("Title: " + part.Title);

        // Mono's WebPart lacks CreateEditorParts, so the part's own is found by name
        foreach (EditorPart editor in (EditorPartCollection)Call(part, "CreateEditorParts"))
        {
            editor.RenderControl(writer);
            writer.WriteLine();
        }
        writer.Flush();
    }

    /// <summary>
    /// Reaches protected members by name; a missing method makes GetMethod return null, so Invoke
    /// throws NullReferenceException.
    /// </summary>
    static object Call(object target, string method, params object[] args)
    {
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        return target.GetType().GetMethod(method, flags).Invoke(target, args);
    }
}
