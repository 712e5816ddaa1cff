// Stand-in for the alert, action-sheet and prompt dialogs that Xamarin.Forms.Platform.Android shows for
// Page.DisplayAlert / DisplayActionSheet / DisplayPromptAsync: printed, and answered by the caller.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Headless
{
    public enum DialogKind
    {
        Alert,
        ActionSheet,
        Prompt,
    }

    /// <summary>One dialog on screen. It stays open until <see cref="Answer"/> is called.</summary>
    public sealed class DialogRequest
    {
        private readonly Action<string> mSetResult;
        private int mAnswered;

        internal DialogRequest(DialogKind kind, Page page, string title, string message, string accept, string cancel,
            string destruction, IEnumerable<string> buttons, Action<string> setResult)
        {
            Kind = kind;
            Page = page;
            Title = title;
            Message = message;
            Accept = accept;
            Cancel = cancel;
            Destruction = destruction;
            Buttons = (buttons ?? Enumerable.Empty<string>()).ToList();
            mSetResult = setResult;
        }

        public DialogKind Kind { get; }
        public Page Page { get; }
        public string Title { get; }
        public string Message { get; }
        /// <summary>Alert: the accept button (null for a one-button alert). Prompt: the OK button.</summary>
        public string Accept { get; }
        public string Cancel { get; }
        /// <summary>Action sheet only.</summary>
        public string Destruction { get; }
        /// <summary>Action sheet: the other buttons.</summary>
        public IReadOnlyList<string> Buttons { get; }
        public bool IsAnswered => mAnswered != 0;
        /// <summary>The answer given (button text, or the prompt's text).</summary>
        public string Answered { get; private set; }

        /// <summary>Every button the user can press, in screen order.</summary>
        public IEnumerable<string> Choices
        {
            get
            {
                switch (Kind)
                {
                    case DialogKind.Alert: return new[] { Accept, Cancel }.Where(b => b != null);
                    case DialogKind.ActionSheet: return new[] { Destruction }.Concat(Buttons).Concat(new[] { Cancel }).Where(b => b != null);
                    default: return new[] { Accept, Cancel }.Where(b => b != null);
                }
            }
        }

        /// <summary>
        /// Presses a button: for an alert or action sheet, <paramref name="answer"/> is the text of one of
        /// <see cref="Choices"/>; for a prompt it is the text typed and pressing OK, or null for Cancel.
        /// The awaiting code resumes on the main loop.
        /// </summary>
        public void Answer(string answer)
        {
            if (Kind != DialogKind.Prompt && !Choices.Contains(answer))
                throw new ArgumentException($"\"{answer}\" is not a button of {Kind} \"{Title}\" ({string.Join(", ", Choices)}).", nameof(answer));
            if (Interlocked.Exchange(ref mAnswered, 1) != 0)
                throw new InvalidOperationException($"{Kind} \"{Title}\" was already answered.");
            Answered = answer;
            FormsPlatform.Print($"[{Kind} answered] {answer ?? "(cancel)"}");
            FormsPlatform.Closed(this);
            Device.BeginInvokeOnMainThread(() => mSetResult(answer));
        }

        public override string ToString() =>
            $"[{Kind}] {Title}" + (string.IsNullOrEmpty(Message) ? "" : $": {Message}") + " " + string.Join(" ", Choices.Select(c => $"[{c}]"));

        internal static DialogRequest From(Page page, AlertArguments args) =>
            new DialogRequest(DialogKind.Alert, page, args.Title, args.Message, args.Accept, args.Cancel, null, null,
                answer => args.SetResult(answer != null && answer == args.Accept));

        internal static DialogRequest From(Page page, ActionSheetArguments args) =>
            new DialogRequest(DialogKind.ActionSheet, page, args.Title, null, null, args.Cancel, args.Destruction, args.Buttons,
                args.SetResult);

        internal static DialogRequest From(Page page, PromptArguments args) =>
            new DialogRequest(DialogKind.Prompt, page, args.Title, args.Message, args.Accept, args.Cancel, null, null,
                args.SetResult);
    }
}
