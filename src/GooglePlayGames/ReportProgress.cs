using GooglePlayGames;

namespace GooglePlayGames {
    /* package */ internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
