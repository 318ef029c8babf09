/*
 * These tests drive the plug-in exported by PluginClass against a ZuluHost, checking connect,
 * channel setup, the double-click callback and disconnect. Each test first calls Connect, which
 * stores the returned cookie in a field that the later PluginClass calls read, and
 * SetupCallbackSink runs after it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OutputCallbackSinkDllExp;
using Xunit;
using Zulu;

public class PluginTests
{
    IntPtr cookie;

    ZuluHost Connect()
    {
        var host = new ZuluHost();
        Assert.Equal(1, PluginClass.ConnectZuluPlugin(host, out cookie));
        return host;
    }

    [Fact]
    public void ConnectLocksTheHost()
    {
        Assert.Equal(1, Connect().Locks);
        Assert.Equal((IntPtr)1, cookie);
    }

    [Fact]
    public void SetupCallbackSinkOpensTheChannel()
    {
        var host = Connect();
        Assert.Equal(1, PluginClass.SetupCallbackSink(cookie));
        Assert.Equal("OutputCallbackSink", host.Channel.Text);
        Assert.Equal(new object[] { "Double-click to close." }, host.Channel.Lines.Items.Cast<object>());
    }

    [Fact]
    public void DoubleClickShowsTheTextThenUnlocks()
    {
        var host = Connect();
        PluginClass.SetupCallbackSink(cookie);
        object shown = null;
        // This WinForms timer ticks on the test thread while the double-click handler has its
        // dialog open, so its handler can find that dialog and close it.
        var timer = new Timer { Enabled = true };
        timer.Tick += (s, e) =>
        {
            // The dialog is taken as the first open form that is not the output channel.
            var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is OutputChannel));
            if (box == null) return;
            shown = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            box.Close();
        };
        // Selecting the first line is needed because the double-click handler ignores a null
        // SelectedItem.
        host.Channel.Lines.SelectedIndex = 0;
        // OnDoubleClick is protected, so it is called by reflection to raise the DoubleClick event
        // without a real mouse.
        typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(host.Channel.Lines, new object[] { EventArgs.Empty });
        timer.Stop();
        Assert.Equal("Text: Double-click to close.", shown);
        // Locks started at 1 from the connect, so 0 means the callback unlocked the host once.
        Assert.Equal(0, host.Locks);
    }

    [Fact]
    public void DisconnectDropsThePlugin()
    {
        Connect();
        PluginClass.SetupCallbackSink(cookie);
        PluginClass.DisconnectZuluPlugin(cookie);
        Assert.Null(typeof(PluginClass).GetField("plugin", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
    }
}
