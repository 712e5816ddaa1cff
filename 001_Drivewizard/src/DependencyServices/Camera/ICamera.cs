/*
 * Platform camera query that reports only whether a flash exists.
 */
namespace DriveWizard.DependencyServices.Camera
{
    /// <summary>
    /// カメラ(プラットフォーム実装)
    /// </summary>
    public interface ICamera
    {
        bool HasFlash();
    }
}
