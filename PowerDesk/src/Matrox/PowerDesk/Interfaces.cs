using System;

namespace Matrox.PowerDesk
{
    /// <summary>
    /// A module part that the program initializes, starts and stops.
    /// </summary>
    public interface IStartable
    {
        /// <summary>
        /// Called first; a part that returns false is not started.
        /// </summary>
        bool Initialize();

        /// <summary>
        /// Called after every part has been initialized; a part that returns false is not stopped.
        /// </summary>
        bool Start();

        void Stop();
    }

    /// <summary>
    /// A module part that receives the program's command-line arguments.
    /// </summary>
    public interface ICommandLineHandler
    {
        void ParseCommandLine(string[] args);
    }

    /// <summary>
    /// A module part that runs before the modules are initialized.
    /// </summary>
    public interface IPreLoad
    {
        void Run();
    }
}
