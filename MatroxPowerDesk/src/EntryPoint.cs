/*
 * Starts the tray application as one instance per user session, sends Trace output to a log file
 * in the application directory, and then takes one of two paths depending on whether this process
 * created the named mutex. A later instance waits for the mutex, registers an unnamed IPC channel
 * and hands its arguments to the plugin command line handlers. The first instance exports a
 * per-user pipe, starts the hint subsystems and applies any language override. Only if a
 * PowerDesk-family adapter exists does it preload, initialize and start plugins, parse arguments
 * and run the message loop. Failures are logged and shown in an error box, and single plugin
 * failures are logged without stopping the others.
 */
namespace Matrox.PowerDesk {
  using System;
  using System.Collections;
  using System.Diagnostics;
  using System.IO;
  using System.Globalization;
  using System.Reflection;
  using System.Resources;
  using System.Runtime.Remoting.Channels;
  using System.Threading;
  using System.Windows.Forms;
  using Microsoft.Win32;
  using Matrox.PowerDesk.Plugins;


  //**************************************************************************
  /// <summary>
  /// PowerDesk.NET "application" entry point.
  /// </summary>
  public class EntryPoint {
    //************************************************************************
    /// <summary>
    /// Instance mutex, used to detect multiple instances.
    /// </summary>
    public static Mutex sMutex = null;

    //************************************************************************
    /// <summary>
    /// PowerDesk.NET resource manager instance.
    /// </summary>
    internal static ResourceManager Resources = new ResourceManager("Matrox.PowerDesk.Strings", Assembly.GetExecutingAssembly());

    //************************************************************************
    /// <summary>
    /// Main application entry point.
    /// </summary>
    [STAThread]
    public static void Main(string[] args) {
      // Set by the Mutex constructor: true means this process created the mutex and, having asked
      // for initial ownership, holds it.
      bool createdNew = false;
      try {
        // Create instance mutex in order to detect multiple instances and
        // open the log.
        sMutex = new Mutex(true, "PowerDesk.Exists", out createdNew);
        // Prepopulate the log
        string path = DirectoryHelper.GetApplicationDirectory().FullName + "\\PDeskNet.Log";
        if(!File.Exists(path)) {
          FileHelper.CreateFile(path);
        }
        // Removing the existing listeners leaves the log file as the only Trace target.
        Trace.Listeners.Clear();
        // FileShare.ReadWrite lets several instances append to the same log at once.
        FileStream stream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
        Trace.Listeners.Add(new TextWriterTraceListener(stream));
        // Each trace write is flushed at once, so entries already written stay in the log even if
        // the process ends abruptly.
        Trace.AutoFlush = true;

        if(!createdNew) {
          // Here the mutex was not created by this process, so it must be acquired before use and
          // released in the finally block.
          try {
            // Another instance is already running: register a channel to
            // reach it.
            sMutex.WaitOne();

            IPCRemotingChannel channel = new IPCRemotingChannel();
            ChannelServices.RegisterChannel(channel);

            // Hand the arguments to anyone who wants them.
            ParseCommandLine(args);
          }
          catch(Exception e) {
            Log.WriteException(e);
            MessageBox.Show(
              EntryPoint.Resources.GetString("Message.Text.Error"),
              EntryPoint.Resources.GetString("Message.Caption.Error"),
              MessageBoxButtons.OK,
              MessageBoxIcon.Error
            );
          }
          finally {
            sMutex.ReleaseMutex();
          }
        }
        else {
          // Export a per-user pipe channel to allow other instances to find
          // this one.
          IDictionary props = new Hashtable();
          // Putting the user name in the pipe name gives each user a separate pipe for that user's
          // later instances to reach.
          props["pipe"] = "Matrox.PowerDesk.IPCPipe." + Environment.UserName;
          props["securityDescriptor"] = IntPtr.Zero;

          IPCRemotingChannel channel = new IPCRemotingChannel(props, null, null);
          try {
            ChannelServices.RegisterChannel(channel);

            AdapterHint.Startup();
            DisplayHint.Startup();
            LayoutHint.Startup();

            CheckForOverrideLanguage();

            // Without at least one adapter of the PowerDesk family, no plugin is loaded and Main
            // falls through to unregister the channel and exit.
            bool powerDeskFound = false;
            foreach(OutputAdapter outputAdapter in OutputAdapter.Adapters) {
              if(outputAdapter.AdapterFamily == Matrox.PowerDesk.Devices.AdapterFamily.PowerDesk) {
                powerDeskFound = true;
                break;
              }
            }

            if (powerDeskFound) {
              PreLoadExtensions();
              Assembly[] assemblies = PowerDeskPlugins.Plugins;
              IStartable[] extensions = InitializeExtensions(assemblies);
              // Only extensions whose Start returned true are kept, so StopExtensions later stops
              // just those.
              extensions = StartExtensions(extensions);

              // Handle any command line arguments.
              ParseCommandLine(args);

              // This lets waiting later instances go ahead, and GC.Collect frees startup garbage
              // before the long-running message loop.
              sMutex.ReleaseMutex();
              GC.Collect();

              // Run us!
              try {
                // With no main form, this loop runs until Application.Exit is called.
                Application.Run();
              }
              catch(Exception e) {
                Log.WriteException(e);
                MessageBox.Show(
                  EntryPoint.Resources.GetString("Message.Text.Error"),
                  EntryPoint.Resources.GetString("Message.Caption.Error"),
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Error
                );
              }
              finally {
                StopExtensions(extensions);
              }
            }
          }
          catch(Exception e) {
            Log.WriteException(e);
            MessageBox.Show(
              EntryPoint.Resources.GetString("Message.Text.Error"),
              EntryPoint.Resources.GetString("Message.Caption.Error"),
              MessageBoxButtons.OK,
              MessageBoxIcon.Error
            );
          }
          finally {
            // Unregistering in finally frees the pipe name even when startup throws.
            ChannelServices.UnregisterChannel(channel);
          }
        }
      }
      catch(Exception e) {
        Log.WriteException(e);
        MessageBox.Show(
          EntryPoint.Resources.GetString("Message.Text.Error"),
          EntryPoint.Resources.GetString("Message.Caption.Error"),
          MessageBoxButtons.OK,
          MessageBoxIcon.Error
        );
      }
      finally {
        // Runs on every path, whether or not this process still owns the mutex.
        sMutex.Close();
      }
    }

    //************************************************************************
    /// <summary>
    /// Hands the command line arguments to every command line handler found
    /// in the loaded modules.
    /// </summary>
    private static void ParseCommandLine(string[] args) {
      // Handlers are found in the plugin assemblies, and each exception is logged so the remaining
      // handlers still get the arguments.
      Type[] types = PluginFinder.GetTypesByInterface(PowerDeskPlugins.Plugins, typeof(ICommandLineHandler));
      object[] instances = PluginInstances.GetPlugins(types);
      foreach(object instance in instances) {
        ICommandLineHandler handler = instance as ICommandLineHandler;
        if(handler != null) {
          try {
            handler.ParseCommandLine(args);
          }
          catch(Exception e) {
            Log.WriteException(e);
          }
        }
      }
    }

    //************************************************************************
    private static void PreLoadExtensions() {
      // Each IPreLoad plugin runs once before any IStartable is initialized, and a failure in one
      // does not stop the rest.
      Type[] types = PluginFinder.GetTypesByInterface(PowerDeskPlugins.Plugins, typeof(IPreLoad));
      object[] instances = PluginInstances.GetPlugins(types);
      foreach(object instance in instances) {
        IPreLoad preLoad = instance as IPreLoad;
        if(preLoad != null) {
          try {
            preLoad.Run();
          }
          catch(Exception e) {
            Log.WriteException(e);
          }
        }
      }
    }

    //************************************************************************
    private static IStartable[] InitializeExtensions(Assembly[] assemblies) {
      ArrayList extensions = new ArrayList();
      // An empty assembly array gives an empty result without asking the finder for types.
      if(assemblies.Length > 0) {
        Type[] types = PluginFinder.GetTypesByInterface(assemblies, typeof(IStartable));
        object[] instances = PluginInstances.GetPlugins(types);
        foreach(IStartable extension in instances) {
          try {
            // An extension is kept only if Initialize returns true, and one that throws is treated
            // as not initialized.
            if(extension.Initialize()) {
              extensions.Add(extension);
            }
          }
          catch(Exception e) {
            Log.WriteException(e);
          }
        }
      }
      return (IStartable[])extensions.ToArray(typeof(IStartable));
    }

    //************************************************************************
    private static IStartable[] StartExtensions(IStartable[] extensions) {
      ArrayList startedExtensions = new ArrayList();
      // Start is called in initialization order, and a throw counts the same as a false return.
      foreach(IStartable extension in extensions) {
        try {
          if(extension.Start()) {
            startedExtensions.Add(extension);
          }
        }
        catch(Exception e) {
          Log.WriteException(e);
        }
      }
      return (IStartable[])startedExtensions.ToArray(typeof(IStartable));
    }

    //************************************************************************
    private static void StopExtensions(IStartable[] extensions) {
      // Every started extension gets Stop, and an exception is logged so the later ones are still
      // stopped.
      foreach(IStartable extension in extensions) {
        try {
          extension.Stop();
        }
        catch(Exception e) {
          Log.WriteException(e);
        }
      }
    }

    //************************************************************************
    private static void CheckForOverrideLanguage() {
      // CreateSubKey opens the key or creates it, so the language can be recorded on first run.
      RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Matrox\\PowerDesk\\Version8\\CurrentSettings");
      if(key != null) {
        string sCultureOverride = (string)key.GetValue("OverrideLanguage");

        // The override holds a culture name, and an invalid name makes CultureInfo throw, which
        // ends startup through the outer catch in Main.
        if (sCultureOverride!=null) {
          CultureInfo culture = new CultureInfo(sCultureOverride);
          Thread.CurrentThread.CurrentUICulture = culture;
        }

        // Read after the override so it reflects the culture actually in effect.
        CultureInfo cultureInfo = CultureInfo.CurrentUICulture;
        // if it is chinese (zh-CN, zh-HK, or zh-CHS, zh-CHT...)
        if (cultureInfo.TwoLetterISOLanguageName == "zh") {
          // For example, zh-CN stores zh-CHS, zh-TW stores zh-CHT, and fr-CA falls to the else
          // branch and stores fr.
          if (cultureInfo.Name.Equals("zh-CN") || cultureInfo.Name.Equals("zh-CHS")) {
            // simplified chinese
            key.SetValue("CurrentLanguage", "zh-CHS");
          }
          else {
            // traditional chinese
            key.SetValue("CurrentLanguage", "zh-CHT");
          }
        }
        else {
          key.SetValue("CurrentLanguage", cultureInfo.TwoLetterISOLanguageName);
        }

        // Flush commits the written values before the key is closed.
        key.Flush();
        key.Close();
      }
    }
  }
}
