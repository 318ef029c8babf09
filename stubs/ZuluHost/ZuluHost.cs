// Stand-in for the Zulu host program: it loads the plug-in and plays the host's part.
using System;
using System.Reflection;
using System.Windows.Forms;
using OutputCallbackSinkDllExp;

namespace Zulu
{
    public class ZuluHost : IPluginConnector, Zulu
    {
        public int Locks;
        public OutputChannel Channel;

        public Zulu Zulu { get { return this; } }

        public void Lock() { Locks++; }

        public void Unlock()
        {
            if (--Locks == 0)
                Application.ExitThread();
        }

        public IOutputChannel OpenOutputChannel(string Name)
        {
            Channel = new OutputChannel(Name);
            Channel.Show();
            return Channel;
        }

        [STAThread]
        public static void Main()
        {
            IntPtr cookie;
            PluginClass.ConnectZuluPlugin(new ZuluHost(), out cookie);
            PluginClass.SetupCallbackSink(cookie);
            Application.Run();
            PluginClass.DisconnectZuluPlugin(cookie);
        }
    }

    public class OutputChannel : Form, IOutputChannel
    {
        public ListBox Lines = new ListBox { Dock = DockStyle.Fill };
        private object sink;

        public OutputChannel(string name)
        {
            Text = name;
            Controls.Add(Lines);
            Lines.DoubleClick += (s, e) =>
            {
                if (Lines.SelectedItem != null)
                    sink.GetType().InvokeMember("OnOutputChannelEvent", BindingFlags.InvokeMethod, null, sink, new[] { Lines.SelectedItem });
            };
        }

        string IOutputChannel.Name { get { return Text; } }

        public void Put(string Text)
        {
            Lines.Items.AddRange(Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public void SetCallbackSink(object Callback) { sink = Callback; }

        public void _VtblGap1_3() { }

        public void _VtblGap2_3() { }
    }
}
