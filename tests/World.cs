using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test's scenario in a fresh world, as a Unity run starts with fresh statics: the game, the
/// stand-ins, the host and this assembly are loaded anew into a collectible load context, with their
/// own PlayerPrefs folder. The scenario is a lambda that captures nothing; it gets the prefs folder (and an argument).
/// </summary>
public static class World
{
    static readonly string[] Isolated = { "Tests", "Host", "Program", "Stubs" };

    sealed class Context : AssemblyLoadContext
    {
        public Context() : base(isCollectible: true)
        {
        }

        protected override Assembly Load(AssemblyName name)
        {
            // Returning null leaves every other assembly to the default context, so framework
            // types are shared by both worlds.
            if (Array.IndexOf(Isolated, name.Name) < 0)
                return null;
            return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
        }
    }

    public static string NewPrefsFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "vp-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    public static void Run(Action<string> scenario, string prefsFolder = null)
    {
        Invoke(scenario, new object[] { prefsFolder ?? NewPrefsFolder() });
    }

    /// <summary>The same, handing the scenario a value of a framework type (shared by both worlds).</summary>
    public static void Run<T>(Action<string, T> scenario, T argument)
    {
        Invoke(scenario, new object[] { NewPrefsFolder(), argument });
    }

    static void Invoke(Delegate scenario, object[] arguments)
    {
        Context context = new Context();
        try
        {
            Assembly tests = context.LoadFromAssemblyName(new AssemblyName("Tests"));
            // The Tests assembly loaded here is the same file as the running one, so the
            // scenario's metadata token names the same method in the new copy.
            MethodBase method = tests.ManifestModule.ResolveMethod(scenario.Method.MetadataToken);
            object target = null;
            if (!method.IsStatic)
            {
                Type closure = tests.GetType(scenario.Method.DeclaringType.FullName, true);
                // An instance method needs an instance of its declaring type from the new world:
                // that type's static "<>9" value when present, else a new instance.
                target = closure.GetField("<>9", BindingFlags.Static | BindingFlags.Public)?.GetValue(null)
                    ?? Activator.CreateInstance(closure, true);
            }
            method.Invoke(target, arguments);
        }
        catch (TargetInvocationException e)
        {
            // Rethrows the scenario's own exception with its original stack trace.
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }
}
