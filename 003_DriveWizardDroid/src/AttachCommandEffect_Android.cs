/*
 * A Xamarin.Forms platform effect that links tap and long-tap commands, set as attached properties
 * on an element, to the native view's Click and LongClick events. On attach it reads both command
 * parameters and the SyncCanExecute flag, and reading the flag binds both commands. Later property
 * changes on the element are routed to the matching update method. Each command update unhooks the
 * previous command before hooking the new one, so handlers never pile up. When SyncCanExecute is
 * true, the element's IsEnabled follows the commands' CanExecute results through one shared
 * handler. OnDetached removes whatever is still hooked.
 */
#region using defined

using System;
using System.ComponentModel;
using System.Windows.Input;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DwEffect = DriveWizard.UI.Effect;

#endregion

namespace DriveWizard.Droid
{
	/// <summary>
	/// アタッチコマンドエフェクトAndroid
	/// </summary>
	public class AttachCommandEffect_Android : PlatformEffect
	{
		#region const

		#endregion

		#region field

		/// <summary>
		/// The native view that raises Click and LongClick; it is Control when the element has one,
		/// otherwise Container.
		/// </summary>
		private Android.Views.View mView;

		private ICommand mTapCommand;

		private object mTapCommandParameter;

		private ICommand mLongTapCommand;

		private object mLongTapCommandParameter;

		/// <summary>
		/// When true, IsEnabled on the element follows the commands through their CanExecuteChanged
		/// events; when false, the commands run but never enable or disable the element.
		/// </summary>
		private bool mSyncCanExecute;

		#endregion

		#region propertie

		#endregion

		#region constructor

		#endregion

		#region method

		/// <summary>
		/// アタッチ時
		/// </summary>
		protected override void OnAttached()
		{
			this.mView = this.Control ?? this.Container;
			// If there is no native view at all, the effect stays inert and no command is ever
			// hooked.
			if (this.mView == null)
			{
				return;
			}

			// The parameters are read before UpdateSyncCanExecute binds the commands, so the first
			// CanExecute evaluation already sees the current parameters.
			this.UpdateTapCommandParameter();
			this.UpdateLongTapCommandParameter();
			this.UpdateSyncCanExecute();
		}

		/// <summary>
		/// デタッチ時
		/// </summary>
		protected override void OnDetached()
		{
			if (this.mTapCommand != null)
			{
				try
				{
					this.mTapCommand.CanExecuteChanged -= this.OnCommandCanExecuteChanged;
					this.mView.Click -= this.OnClick;
				}
				catch (Exception ex)
				{
				}
			}

			if (this.mLongTapCommand != null)
			{
				try
				{
					this.mLongTapCommand.CanExecuteChanged -= this.OnCommandCanExecuteChanged;
					this.mView.LongClick -= this.OnLongClick;
				}
				catch (Exception ex)
				{
				}
			}
		}

		/// <summary>
		/// 要素プロパティ変更時
		/// </summary>
		/// <param name="e">プロパティ変更イベント</param>
		protected override void OnElementPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(e);

			// A change to a parameter only stores the new value; IsEnabled is not recomputed until
			// the next CanExecuteChanged or command rebind.
			if (e.PropertyName == DwEffect.AttachCommand.TapCommandProperty.PropertyName)
			{
				this.UpdateTapCommand();
			}
			else if (e.PropertyName == DwEffect.AttachCommand.TapCommandParameterProperty.PropertyName)
			{
				this.UpdateTapCommandParameter();
			}
			else if (e.PropertyName == DwEffect.AttachCommand.LongTapCommandProperty.PropertyName)
			{
				this.UpdateLongTapCommand();
			}
			else if (e.PropertyName == DwEffect.AttachCommand.LongTapCommandParameterProperty.PropertyName)
			{
				this.UpdateLongTapCommandParameter();
			}
			else if (e.PropertyName == DwEffect.AttachCommand.SyncCanExecuteProperty.PropertyName)
			{
				this.UpdateSyncCanExecute();
			}
		}

		/// <summary>
		/// タップコマンド更新処理
		/// </summary>
		private void UpdateTapCommand()
		{
			if (this.mTapCommand != null)
			{
				try
				{
					this.mTapCommand.CanExecuteChanged -= this.OnCommandCanExecuteChanged;
					this.mView.Click -= this.OnClick;
				}
				catch (Exception ex)
				{
				}
			}

			// The click handler is always hooked; SyncCanExecute only decides whether IsEnabled
			// follows the command.
			this.mTapCommand = DwEffect.AttachCommand.GetTapCommand(this.Element);
			if (this.mTapCommand != null)
			{
				this.mView.Click += this.OnClick;
				if (this.mSyncCanExecute)
				{
					this.mTapCommand.CanExecuteChanged += this.OnCommandCanExecuteChanged;
					// Called directly so IsEnabled matches the new command at once instead of
					// waiting for its first CanExecuteChanged.
					this.OnCommandCanExecuteChanged(this.mTapCommand, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// タップコマンドパラメータ更新処理
		/// </summary>
		private void UpdateTapCommandParameter()
		{
			this.mTapCommandParameter = DwEffect.AttachCommand.GetTapCommandParameter(this.Element);
		}

		/// <summary>
		/// クリック時リスナ
		/// </summary>
		/// <param name="sender">送信者</param>
		/// <param name="e">クリックイベント引数</param>
		private void OnClick(object sender, EventArgs e)
		{
			if (this.mTapCommand == null)
			{
				return;
			}

			// CanExecute is asked with the stored parameter as it is, but Execute falls back to
			// the element itself. For example, with a null parameter the code calls
			// CanExecute(null) and then Execute(Element).
			if (!this.mTapCommand.CanExecute(this.mTapCommandParameter))
			{
				return;
			}

			this.mTapCommand.Execute(this.mTapCommandParameter ?? this.Element);
			return;
		}

		/// <summary>
		/// 長押下コマンド更新処理
		/// </summary>
		private void UpdateLongTapCommand()
		{
			if (this.mLongTapCommand != null)
			{
				try
				{
					this.mLongTapCommand.CanExecuteChanged -= this.OnCommandCanExecuteChanged;
					this.mView.LongClick -= this.OnLongClick;
				}
				catch (Exception ex)
				{
				}
			}

			this.mLongTapCommand = DwEffect.AttachCommand.GetLongTapCommand(this.Element);
			if (this.mLongTapCommand != null)
			{
				this.mView.LongClick += this.OnLongClick;
				if (this.mSyncCanExecute)
				{
					this.mLongTapCommand.CanExecuteChanged += this.OnCommandCanExecuteChanged;
					this.OnCommandCanExecuteChanged(this.mLongTapCommand, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// 長押下コマンドパラメータ更新処理
		/// </summary>
		private void UpdateLongTapCommandParameter()
		{
			this.mLongTapCommandParameter = DwEffect.AttachCommand.GetLongTapCommandParameter(this.Element);
		}

		/// <summary>
		/// 長押下時リスナ
		/// </summary>
		/// <param name="sender">送信者</param>
		/// <param name="e">クリックイベント引数</param>
		private void OnLongClick(object sender, Android.Views.View.LongClickEventArgs e)
		{
			if (this.mLongTapCommand == null)
			{
				// Leaving the event unhandled lets the view's normal long-press processing
				// continue.
				e.Handled = false;
				return;
			}

			if (!this.mLongTapCommand.CanExecute(this.mLongTapCommandParameter))
			{
				return;
			}

			this.mLongTapCommand.Execute(this.mLongTapCommandParameter ?? this.Element);
			// Marking the event handled consumes the long press.
			e.Handled = true;
			return;
		}

		/// <summary>
		/// コマンド有効無効状態更新処理
		/// </summary>
		private void UpdateSyncCanExecute()
		{
			this.mSyncCanExecute = DwEffect.AttachCommand.GetSyncCanExecute(this.Element);
			// Both commands are rebound, because the flag decides whether their CanExecuteChanged
			// handlers are hooked.
			this.UpdateTapCommand();
			this.UpdateLongTapCommand();
		}

		/// <summary>
		/// コマンド実行可否変更処理
		/// </summary>
		/// <param name="sender">送信者</param>
		/// <param name="e">イベント引数</param>
		private void OnCommandCanExecuteChanged(object sender, EventArgs e)
		{
			// Only Xamarin.Forms views have IsEnabled, so other elements are left untouched.
			var control = this.Element as Xamarin.Forms.View;

			if (control == null)
			{
				return;
			}

			bool enabled = false;

			// Worked example with both commands bound: if the tap command can execute and the
			// long-tap command cannot, the last branch yields false and the element is disabled.
			if (this.mTapCommand != null && this.mLongTapCommand == null)
			{
				// タップコマンドのみ
				enabled = this.mTapCommand.CanExecute(this.mTapCommandParameter);
			}

			if (this.mTapCommand == null && this.mLongTapCommand != null)
			{
				// 長押下コマンドのみ
				enabled = this.mLongTapCommand.CanExecute(this.mLongTapCommandParameter);
			}
			else if (this.mTapCommand != null && this.mLongTapCommand != null)
			{
				// 両方
				enabled = this.mTapCommand.CanExecute(this.mTapCommandParameter) && this.mLongTapCommand.CanExecute(this.mLongTapCommandParameter);
			}

			// If both commands are null, enabled stays false.
			control.IsEnabled = enabled;
		}

		#endregion
	}
}
