/*
 * Drives three looping image animations (a rotating inverter, a swinging restore-backup image and
 * a bobbing verify image) from one bindable flag. Setting AnimationRun to true creates a fresh
 * cancellation token source and starts three async loops that share it. Setting it to false
 * cancels the in-flight view animations and the token, so each loop finishes its current pass
 * early and exits at its next token check. Any exception inside a loop is logged and ends only
 * that loop.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DriveWizard;
using DriveWizard.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DriveWizard.UI.Control
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InverterAnimation : ContentView
    {
        /// <summary>
        /// The three loop tasks are kept only as references; nothing awaits them, and StopAnimation
        /// clears them.
        /// </summary>
        private Task mInverterAnimationTask = null;
        private Task mRestoreBackupAnimationTask = null;
        private Task mVerifyAnimationTask = null;
        /// <summary>
        /// This one token source is read by all three loops, so a single Cancel stops every loop at
        /// its next condition check.
        /// </summary>
        private CancellationTokenSource mAnimationCancelToken;

        /// <summary>
        /// Two-way bound; the changed callback starts or stops the loops for every new value, so a
        /// binding change acts just as a direct assignment does.
        /// </summary>
        public static readonly BindableProperty AnimationRunProperty = BindableProperty.Create("AnimationRun", typeof(bool), typeof(InverterAnimation), default(bool), BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
        {
            var animationDisplay = bindable as InverterAnimation;
            if ((bool)newValue)
            {
                animationDisplay.StartAnimation();
            }
            else
            {
                animationDisplay.StopAnimation();
            }
        });
        public bool AnimationRun
        {
            get { return (bool)GetValue(AnimationRunProperty); }
            set
            {
                SetValue(AnimationRunProperty, value);
            }
        }


        public InverterAnimation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// アニメーション開始
        /// </summary>
        private void StartAnimation()
        {
            // A new source is created on each start, so loops started now watch this token and not
            // one that an earlier stop already cancelled.
            mAnimationCancelToken = null;
            mAnimationCancelToken = new CancellationTokenSource();
            // Each call runs synchronously up to its first await and then returns, so all three
            // loops are running when StartAnimation returns.
            mInverterAnimationTask = InverterAnimationTask();
            mRestoreBackupAnimationTask = RestoreBackupAnimationTask();
            mVerifyAnimationTask = VerifyAnimationTask();
        }

        /// <summary>
        /// アニメーション停止
        /// </summary>
        private void StopAnimation()
        {
            // Cancel animation
            InverterAnimationImage.CancelAnimations();
            RestoreBackupAnimationImage.CancelAnimations();
            VerifyAnimationImage.CancelAnimations();

            // Stopping before any start finds no token source, so there is nothing to cancel.
            mAnimationCancelToken?.Cancel();
            // Clearing the fields does not end the tasks; each loop ends on its own once its
            // awaited animation returns and it sees the cancelled token.
            mInverterAnimationTask = null;
            mRestoreBackupAnimationTask = null;
            mVerifyAnimationTask = null;
        }

        private async Task InverterAnimationTask()
        {
            try
            {
                uint length = 0;
                length = 3000;

                // RotateTo targets an absolute angle, so each pass turns from 0 to -360, one full
                // anticlockwise turn in 3000 ms.
                var rotation = (-1) * 360;
                while (!mAnimationCancelToken.IsCancellationRequested)
                {
                    // Rotate
                    await InverterAnimationImage.RotateTo(rotation, length, Easing.Linear);

                    // Resetting to 0 restores the start angle; left at -360, the next
                    // RotateTo(-360) would have no distance to cover.
                    InverterAnimationImage.Rotation = 0;

                    // リソース解放の為にウエイトを追加
                    await Task.Delay(1);
                }
            }
            catch (Exception e)
            {
                LogUtil.e("Ystick", "InverterAnimationTask", e);
            }
        }

        private async Task RestoreBackupAnimationTask()
        {
            try
            {
                uint length = 0;
                length = 4000;
                var fromRotation = 30;
                var toRotation = (-1) * 200;
                // rotation = -200 - 30 = -230, used as an absolute target, so each 4000 ms pass
                // sweeps from 30 to -230 degrees, 260 degrees in all.
                var rotation = toRotation - fromRotation;
                // 事前に角度を設定
                RestoreBackupAnimationImage.Rotation = fromRotation;

                while (!mAnimationCancelToken.IsCancellationRequested)
                {
                    // Rotate
                    await RestoreBackupAnimationImage.RotateTo(rotation, length, Easing.Linear);

                    // Snapping back to 30 makes every pass repeat the same sweep.
                    RestoreBackupAnimationImage.Rotation = fromRotation;


                    // リソース解放の為にウエイトを追加
                    await Task.Delay(1);
                }
            }
            catch (Exception e)
            {
                LogUtil.e("Ystick", "RestoreBackupAnimationTask", e);
            }
        }

        private async Task VerifyAnimationTask()
        {
            try
            {
                uint length = 0;
                length = 3000;
                var fromMotion = 10;
                var toMotion = (-1) * 90;
                // diff = -90 - 10 = -100; the first pass moves from 10 to -100.
                var diff = toMotion - fromMotion;
                // 事前に移動を設定
                VerifyAnimationImage.TranslationY = fromMotion;

                // After the first pass the sign flips each time, so later passes move between -100
                // and 100, a 200-unit stroke every 3000 ms.
                while (!mAnimationCancelToken.IsCancellationRequested)
                {
                    // Translate
                    await VerifyAnimationImage.TranslateTo(0, diff, length, Easing.Linear);

                    // 逆に移動しなおす
                    diff = diff * (-1);

                    // リソース解放の為にウエイトを追加
                    await Task.Delay(1);
                }
            }
            catch (Exception e)
            {
                LogUtil.e("Ystick", "VerifyAnimationTask", e);
            }
        }

    }
}
