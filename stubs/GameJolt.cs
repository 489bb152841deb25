// Stand-in for the Game Jolt API plug-in (GameJolt.API, GameJolt.API.Core, GameJolt.UI), a sign-in and
// trophy service that can't be had here. No server: sign-in takes the user named by GAMEJOLT_USER, and
// trophies are recorded per user in memory.
using System;
using System.Collections.Generic;

namespace GameJolt.API.Core
{
    /// <summary>One instance, made on first use.</summary>
    public abstract class MonoSingleton<T> where T : class, new()
    {
        static T instance;
        public static T Instance => instance ??= new T();
    }
}

namespace GameJolt.API
{
    public class User
    {
        public string Name;
    }

    public class Manager : Core.MonoSingleton<Manager>
    {
        /// <summary>Null for a guest.</summary>
        public User CurrentUser { get; private set; }

        /// <summary>Signs in the user named by GAMEJOLT_USER when it is set, else stays a guest.</summary>
        public void ShowSignIn(Action<bool> callback)
        {
            string name = Environment.GetEnvironmentVariable("GAMEJOLT_USER");
            CurrentUser = string.IsNullOrEmpty(name) ? null : new User { Name = name };
            callback?.Invoke(CurrentUser != null);
        }
    }

    public static class Trophies
    {
        /// <summary>Trophy ids unlocked, by user name.</summary>
        public static readonly Dictionary<string, HashSet<int>> Unlocked = new();

        public static void Unlock(int id, Action<bool> callback)
        {
            User user = Manager.Instance.CurrentUser;
            if (user != null)
            {
                if (!Unlocked.TryGetValue(user.Name, out var ids))
                    Unlocked[user.Name] = ids = new HashSet<int>();
                ids.Add(id);
            }
            callback?.Invoke(user != null);
        }
    }
}

namespace GameJolt.UI
{
    // The namespace exists, as scripts import it; no type here is named Manager.
    internal static class Namespace { }
}
