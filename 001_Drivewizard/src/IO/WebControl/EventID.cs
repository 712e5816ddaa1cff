/*
 * Builds the start-permission table for web communication events once, when the class is first
 * initialized. Callers index it as [running event][event to start].
 */
namespace DriveWizard.Constants
{
    /// <summary>
    /// Web通信イベントID
    /// </summary>
    public static class EventID
    {
        /// <summary>
        /// イベントIDの数 (0～32。19:バックアップ一覧、32:ログインセッション確認)
        /// </summary>
        private const int EventCount = 33;

        /// <summary>
        /// 通信状態
        /// </summary>
        public static class TargetStateManage
        {
            /// <summary>
            /// 通信なし
            /// </summary>
            public const int NO_RUNNING = 0;
        }

        /// <summary>
        /// [実行中のイベント][開始するイベント] 開始してよいか。
        /// 通信なしの時は全て、通信中はキャンセルだけ開始できる。
        /// </summary>
        public static readonly bool[][] WebControlEventTbl = CreateWebControlEventTbl();

        private static bool[][] CreateWebControlEventTbl()
        {
            // The table is square, EventCount by EventCount, so any event id outside 0 to 32
            // throws IndexOutOfRangeException on lookup.
            var tbl = new bool[EventCount][];
            for (int running = 0; running < EventCount; running++)
            {
                tbl[running] = new bool[EventCount];
                for (int eventId = 0; eventId < EventCount; eventId++)
                {
                    // Example: with nothing running (row 0), every column is true; with login (1)
                    // running, only TARGET_CANCEL (9) is true, so tbl[1][9] is true and tbl[1][2]
                    // is false.
                    tbl[running][eventId] = running == TargetStateManage.NO_RUNNING || eventId == GeneralConst.TARGET_CANCEL;
                }
            }
            return tbl;
        }
    }
}
