/*
 * Exposes static entry points a host calls to attach a plugin. ConnectZuluPlugin stores and locks
 * the connector. SetupCallbackSink opens an output channel, writes a prompt and registers a sink.
 * DisconnectZuluPlugin drops the shared static plugin field, so these must run in that order. The
 * sink's event shows the text and unlocks the connector.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Zulu;

namespace OutputCallbackSinkDllExp
{
    /// <summary>
    /// ComVisible lets the host reach this object through IDispatch, the way SetCallbackSink passes
    /// it.
    /// </summary>
    [ComVisible(true)]
    public class MyCallbackSink
    {
        public void OnOutputChannelEvent(string text)
        {
            System.Windows.Forms.MessageBox.Show("Text: " + text);
            PluginClass.Shutdown();
        }
    }

    public class PluginClass
    {
        public class PluginObject
        {
            public IPluginConnector connector;
            public IOutputChannel channel;
        }
        private static PluginObject plugin;

        public static void Shutdown()
        {
            plugin.connector.Unlock();
        }

        public static int ConnectZuluPlugin([MarshalAs(UnmanagedType.Interface)]IPluginConnector conn, out IntPtr dwCookie)
        {
            plugin = new PluginObject();
            plugin.connector = conn;
            plugin.connector.Lock();
            dwCookie = (IntPtr)1;
            return 1;
        }

        public static void DisconnectZuluPlugin(IntPtr dwCookie)
        {
            plugin.channel = null;
            plugin = null;
            // Collecting, waiting for finalizers, then collecting again lets the now unreachable
            // COM wrappers be finalized before returning.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        public static int SetupCallbackSink(IntPtr dwCookie)
        {
            plugin.channel = plugin.connector.Zulu.OpenOutputChannel("OutputCallbackSink");
            plugin.channel.Put("Double-click to close.\r\n");
            plugin.channel.SetCallbackSink(new MyCallbackSink());
            return 1;
        }
    }
}
