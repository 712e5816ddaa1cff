namespace DriveWizard.Constants
{
    /// <summary>
    /// 運転中変更可否・制御モード・エキスパートモードのフラグ値 (文書XMLの run/expert/制御モードの値、1 = 有)。
    /// </summary>
    public static class RunYesNoType
    {
        public const int YES = 1;
    }
}
