// Stand-in for Google Play Games (GooglePlayGames): the cloud is the folder named by the setting
// PLAYGAMES_CLOUD (default: the system's temp folder). It never creates that folder; while the
// folder is missing there is no connection, and sign-in, saved games and scores answer failure.
// A saved game is one file in the folder; a leaderboard keeps its score in "leaderboard-ID.txt".
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private static PlayGamesPlatform _instance;
        private PlayGamesClientConfiguration _configuration;

        public static PlayGamesPlatform Instance => _instance ??= new PlayGamesPlatform();

        internal static string Cloud
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("PLAYGAMES_CLOUD");
                return string.IsNullOrEmpty(folder) ? Path.GetTempPath() : folder;
            }
        }

        internal static bool Connected => Directory.Exists(Cloud);

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            _instance = new PlayGamesPlatform { _configuration = configuration };
        }

        public static void Activate()
        {
            Social.Active = Instance;
        }

        public ILocalUser localUser => this;

        public bool authenticated { get; private set; }

        /// <summary>
        /// Answers at once, on the caller's stack, with whether the cloud folder exists; no account
        /// or sign-in screen is involved.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = Connected;
            callback(authenticated);
        }

        /// <summary>Saved games answer only while the configuration enables them, the user is signed in and the cloud is there.</summary>
        internal bool SavedGamesReady => _configuration != null && _configuration.SavedGames && authenticated && Connected;

        public ISavedGameClient SavedGame => new SavedGameClient();

        /// <summary>
        /// Overwrites the board's file with each reported score, even a lower one, while a real
        /// Play Games leaderboard keeps the player's best score.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool done = Connected && authenticated;
            if (done)
            {
                File.WriteAllText(Path.Combine(Cloud, $"leaderboard-{board}.txt"), score.ToString());
            }
            callback(done);
        }

        /// <summary>
        /// Prints each stored score as a screen line instead of opening any leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            if (!Connected)
            {
                Engine.Print("Leaderboards: no connection");
                return;
            }
            foreach (string file in Directory.GetFiles(Cloud, "leaderboard-*.txt"))
            {
                string board = Path.GetFileNameWithoutExtension(file).Substring("leaderboard-".Length);
                Engine.Print($"Leaderboard {board}: {File.ReadAllText(file)}");
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        internal bool SavedGames;

        public class Builder
        {
            private readonly PlayGamesClientConfiguration _configuration = new PlayGamesClientConfiguration();

            public Builder EnableSavedGames()
            {
                _configuration.SavedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() => _configuration;
        }
    }

    public enum DataSource
    {
        ReadCacheOrNetwork
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        TimeoutError,
        BadInputError
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
    }

    public class SavedGameMetadataUpdate
    {
        public TimeSpan? PlayedTime { get; private set; }
        public string Description { get; private set; }

        public class Builder
        {
            private readonly SavedGameMetadataUpdate _update = new SavedGameMetadataUpdate();

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                _update.PlayedTime = playedTime;
                return this;
            }

            public Builder WithUpdatedDescription(string description)
            {
                _update.Description = description;
                return this;
            }

            public SavedGameMetadataUpdate Build() => _update;
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] savedData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void Delete(ISavedGameMetadata metadata);
    }

    internal class SavedGameMetadata : ISavedGameMetadata
    {
        public string Filename;
        public bool IsOpen { get; set; }
        public string Path => System.IO.Path.Combine(PlayGamesPlatform.Cloud, Filename);
    }

    /// <summary>
    /// Answers on the caller's stack; a missing save reads as empty. A failure answers with closed metadata for the same name, so
    /// the caller can open it again.
    /// </summary>
    internal class SavedGameClient : ISavedGameClient
    {
        /// <summary>
        /// The data source and the conflict strategy are ignored here; there is never a conflict to
        /// resolve, and a save that is not ready gives TimeoutError at once.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            bool ready = PlayGamesPlatform.Instance.SavedGamesReady;
            var game = new SavedGameMetadata { Filename = filename, IsOpen = ready };
            callback(ready ? SavedGameRequestStatus.Success : SavedGameRequestStatus.TimeoutError, game);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
        {
            var game = (SavedGameMetadata)metadata;
            if (!game.IsOpen)
            {
                callback(SavedGameRequestStatus.BadInputError, null);
            }
            else if (!PlayGamesPlatform.Instance.SavedGamesReady)
            {
                callback(SavedGameRequestStatus.TimeoutError, null);
            }
            else
            {
                callback(SavedGameRequestStatus.Success, File.Exists(game.Path) ? File.ReadAllBytes(game.Path) : new byte[0]);
            }
        }

        /// <summary>
        /// The metadata update (played time, description) is ignored; only the bytes are written to
        /// the file.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] savedData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            var game = (SavedGameMetadata)metadata;
            var closed = new SavedGameMetadata { Filename = game.Filename };
            if (!game.IsOpen)
            {
                callback(SavedGameRequestStatus.BadInputError, closed);
            }
            else if (!PlayGamesPlatform.Instance.SavedGamesReady)
            {
                callback(SavedGameRequestStatus.TimeoutError, closed);
            }
            else
            {
                game.IsOpen = false;
                File.WriteAllBytes(game.Path, savedData);
                callback(SavedGameRequestStatus.Success, closed);
            }
        }

        /// <summary>
        /// Removes the file only while saved games are ready; otherwise nothing happens and nothing
        /// is reported.
        /// </summary>
        public void Delete(ISavedGameMetadata metadata)
        {
            var game = (SavedGameMetadata)metadata;
            if (PlayGamesPlatform.Instance.SavedGamesReady)
            {
                File.Delete(game.Path);
            }
        }
    }
}
