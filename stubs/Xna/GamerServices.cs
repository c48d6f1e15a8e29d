// Stand-in for XNA Framework 3.1 gamer services and storage. The copy is a trial and stays one:
// Guide.IsTrialMode is true unless a test itself sets Guide.SimulateTrialMode = false, and the
// marketplace changes nothing. One local, non-guest profile is signed in on PlayerIndex.One when
// the game starts; local profiles may not purchase. Avatars are renderer placeholders. The storage
// device is the folder SavedGames/Sledder under the user's home folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool SimulateTrialMode { get; set; } = true;
        public static bool IsTrialMode { get { return SimulateTrialMode; } }
        /// <summary>
        /// Always false here, since the stub never shows the guide; in XNA it is true while the
        /// guide is on screen.
        /// </summary>
        public static bool IsVisible { get { return false; } }

        /// <summary>Signs local profiles in on the lowest free player indices, one a pane.</summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            // onlineOnly is ignored here, whereas XNA would let only online profiles sign in.
            for (int pane = 0; pane < paneCount; pane++)
                Gamer.SignedInGamers.SignInLowestFree();
        }

        public static void ShowMarketplace(PlayerIndex player) { }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            // The player and callback are ignored and a finished task comes back at once; XNA
            // calls the callback when the selection completes.
            return Task.FromResult(new StorageDevice());
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }
    }

    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; private set; }

        public string Gamertag { get; protected set; }

        internal static void SignInDefaultProfile()
        {
            SignedInGamers = new SignedInGamerCollection();
            SignedInGamers.SignInLowestFree();
        }
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; private set; }
        public bool IsGuest { get { return false; } }
        public GamerPrivileges Privileges { get; private set; }
        public AvatarDescription Avatar { get; private set; }

        internal SignedInGamer(PlayerIndex index)
        {
            PlayerIndex = index;
            Gamertag = "Player " + ((int)index + 1);
            Privileges = new GamerPrivileges();
            Avatar = AvatarDescription.CreateRandom();
        }
    }

    public class SignedInGamerCollection : IEnumerable<SignedInGamer>
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index] { get { return gamers[(int)index]; } }

        internal void SignInLowestFree()
        {
            int free = Array.IndexOf(gamers, null);
            if (free >= 0)
                gamers[free] = new SignedInGamer((PlayerIndex)free);
        }

        public IEnumerator<SignedInGamer> GetEnumerator()
        {
            foreach (SignedInGamer gamer in gamers)
                if (gamer != null)
                    yield return gamer;
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public class AvatarDescription
    {
        public static AvatarDescription CreateRandom() { return new AvatarDescription(); }
    }

    public struct AvatarExpression { }

    public class AvatarRenderer
    {
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }

        public AvatarRenderer(AvatarDescription description) { }

        public void Draw(IList<Matrix> bones, AvatarExpression expression) { }
    }
}

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        /// <summary>
        /// Always true here; in XNA it turns false once the device is removed.
        /// </summary>
        public bool IsConnected { get { return true; } }

        public StorageContainer OpenContainer(string titleName)
        {
            string home = Environment.GetEnvironmentVariable("HOME") ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return new StorageContainer(Directory.CreateDirectory(Path.Combine(home, "SavedGames", "Sledder", titleName)).FullName);
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path { get; private set; }

        internal StorageContainer(string path) { Path = path; }

        public void Dispose() { }
    }
}
