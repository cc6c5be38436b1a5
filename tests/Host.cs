using System;
using System.IO;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Does the host's part, as a game's scene context does: installers and the game's own
    /// bindings, then Initialize at start and Dispose at the end.
    /// </summary>
    internal static class Host
    {
        public static DiContainer Start(Action<DiContainer> install)
        {
            DiContainer container = new DiContainer();
            install(container);
            container.ResolveAll<IInitializable>().ForEach(initializable => initializable.Initialize());
            return container;
        }

        public static void Stop(DiContainer container)
        {
            container.ResolveAll<IDisposable>().ForEach(disposable => disposable.Dispose());
        }

        public static string ConsoleOutput(Action action)
        {
            StringWriter output = new StringWriter();
            TextWriter original = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(original);
            }
            return output.ToString();
        }
    }
}
