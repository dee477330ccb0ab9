using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace Matrox.PowerDesk
{
    public class DirectoryHelper
    {
        /// <summary>
        /// The folder of the executable, where the modules and their data files lie.
        /// </summary>
        public static DirectoryInfo GetApplicationDirectory()
        {
            return new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        }
    }

    public class FileHelper
    {
        /// <summary>
        /// Creates an empty file, with its folder if needed.
        /// </summary>
        public static void CreateFile(string path)
        {
            FileInfo file = new FileInfo(path);
            file.Directory.Create();
            file.Create().Close();
        }
    }

    /// <summary>
    /// The framework's IPC channel; the "pipe" property names its port.
    /// </summary>
    public class IPCRemotingChannel : IpcChannel
    {
        public IPCRemotingChannel()
        {
        }

        public IPCRemotingChannel(IDictionary properties, IClientChannelSinkProvider clientSinkProvider, IServerChannelSinkProvider serverSinkProvider)
            : base(ToChannelProperties(properties), clientSinkProvider, serverSinkProvider)
        {
        }

        private static IDictionary ToChannelProperties(IDictionary properties)
        {
            Hashtable channelProperties = new Hashtable();
            if (properties != null && properties.Contains("pipe"))
                channelProperties["portName"] = properties["pipe"];
            return channelProperties;
        }
    }
}
