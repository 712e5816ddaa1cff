/*
 * Shows one item of a list at a time as a horizontally swipeable page, using two views built from
 * ItemTemplate inside a RelativeLayout. Setting ItemTemplate builds the two views. Setting
 * ItemsSource, and later changes to that collection, run Initialize, which binds the current item
 * and shows the views. A pan drags the top view; when it ends, a long enough drag slides it off,
 * steps the item index with wraparound and makes the other view the top one, then updates Position
 * and runs SwippedCommand. ItemTemplate has to be set before a non-empty ItemsSource, because
 * Initialize works on the views it creates.
 */
using System;
using System.Windows.Input;
using System.Collections;
using System.Collections.Specialized;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    public class DwSwipePageView : ContentView
    {
        /// <summary>
        /// Typed as IList so items can be fetched by index; the change callback moves the
        /// collection-change handler to the new list and reinitializes.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource",
                                     typeof(IList),
                                     typeof(DwSwipePageView),
                                     null,
                                     BindingMode.OneWay,
                                     null,
                                     OnItemsSourcePropertyChanged);

        public IList ItemsSource
        {
            set { SetValue(ItemsSourceProperty, value); }
            get { return (IList)GetValue(ItemsSourceProperty); }
        }

        /// <summary>
        /// Each non-null change rebuilds both views from the template.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create("ItemTemplate",
                                     typeof(DataTemplate),
                                     typeof(DwSwipePageView),
                default(DataTemplate),
                                     BindingMode.OneWay,
                                     null,
                                     OnItemTemplatePropertyChanged);

        public DataTemplate ItemTemplate
        {
            set { SetValue(ItemTemplateProperty, value); }
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
        }

        /// <summary>
        /// TwoWay, so the index reached by swiping is written back to the binding source.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create("Position",
                                     typeof(int),
                                     typeof(DwSwipePageView),
                                     default(int),
                                     BindingMode.TwoWay,
                                     null,
                                     OnPositionPropertyChanged);

        /// <summary>
        /// Acts only when the new value is within 0 to Count - 1 and the layout has children; an
        /// out-of-range value such as -1 or Count is stored but changes nothing on screen.
        /// </summary>
        static void OnPositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            DwSwipePageView swipeCardView = (DwSwipePageView)bindable;
            int position = (int)newValue;

            if (swipeCardView.ItemsSource != null && position >= 0 && position < swipeCardView.ItemsSource.Count
                && swipeCardView.Content is RelativeLayout layout && layout.Children.Count > 0)
            {
                swipeCardView.mItemIndex = position;
                layout.Children[0].BindingContext = swipeCardView.ItemsSource[position];
            }
        }

        public int Position
        {
            set
            {
                // SetValue skips the callback when the value is unchanged, but the lines below
                // still run, so the first child is rebound on every set; the index must be valid
                // for ItemsSource.
                SetValue(PositionProperty, value);
                mItemIndex = value;
                ((RelativeLayout)Content).Children[0].BindingContext = ItemsSource[mItemIndex];
            }
            get { return (int)GetValue(PositionProperty); }
        }

        /// <summary>
        /// Executed with the current item after Initialize and after every completed swipe.
        /// </summary>
        public static readonly BindableProperty SwippedCommandProperty =
            BindableProperty.Create(
                nameof(SwippedCommand),
                typeof(ICommand),
                typeof(DwSwipePageView),
                null,
                BindingMode.OneWay
            );

        public ICommand SwippedCommand
        {
            set { SetValue(SwippedCommandProperty, value); }
            get { return (ICommand)GetValue(SwippedCommandProperty); }
        }

        /// <summary>
        /// A drag counts as a swipe only when its whole-unit length exceeds this; with the default
        /// 0, any drag of at least one unit swipes.
        /// </summary>
        public int PageMoveDistance { get; set; }

        /// <summary>
        /// In milliseconds; a swipe slides off in half of it (125 by default), a snap-back uses all
        /// of it.
        /// </summary>
        public int SwipeAnimationLength { get; set; } = 250;


        private const int NumPages = 2;

        private readonly View[] mPages = new View[NumPages];

        /// <summary>
        /// Index into mPages (0 or 1) of the view that a drag moves.
        /// </summary>
        private int mTopPosition;
        /// <summary>
        /// Last TotalX of the current pan, reset at its start; its sign picks the direction.
        /// </summary>
        private float mPageDistance;
        /// <summary>
        /// Index into ItemsSource of the item on show.
        /// </summary>
        private int mItemIndex;
        /// <summary>
        /// Set while the end-of-pan animations run, so a new pan cannot move the view
        /// mid-animation.
        /// </summary>
        private bool mIgnoreTouch;

        /// <summary>
        /// The empty layout stays until ItemTemplate replaces it; the recognizer sits on the whole
        /// control, so a drag anywhere moves the top view.
        /// </summary>
        public DwSwipePageView()
        {
            RelativeLayout layout = new RelativeLayout();
            this.Content = layout;

            PanGestureRecognizer panGestureRecognizer = new PanGestureRecognizer();
            panGestureRecognizer.PanUpdated += OnPanUpdated;

            GestureRecognizers.Add(panGestureRecognizer);
        }

        /// <summary>
        /// A null template keeps the current content. Initialize is not called here, so with
        /// ItemsSource already set the new views stay hidden until the list or its collection
        /// changes.
        /// </summary>
        static void OnItemTemplatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            DwSwipePageView swipeCardView = (DwSwipePageView)bindable;

            if (swipeCardView.ItemTemplate == null)
            {
                return;
            }

            swipeCardView.Content = null;
            RelativeLayout layout = new RelativeLayout();

            for (int index = 0; index < NumPages; index++)
            {
                object content = swipeCardView.ItemTemplate.CreateContent();

                // Template content may be a View or a ViewCell, whose View is used; anything else
                // throws.
                if (!(content is View) && !(content is ViewCell))
                {
                    throw new Exception("Invalid visual object content");
                }

                View page = content is View ? (content as View) : ((ViewCell)content).View;
                swipeCardView.mPages[index] = page;

                // Input-transparent so pans reach this control's recognizer; hidden until
                // Initialize shows it.
                page.InputTransparent = true;
                page.IsVisible = false;

                // Each view fills the layout: placed at (0, 0) and sized to the parent.
                layout.Children.Add(page,
                                    Constraint.Constant(0),
                                    Constraint.Constant(0),
                                    Constraint.RelativeToParent((parent) => parent.Width),
                                    Constraint.RelativeToParent((parent) => parent.Height));
            }

            swipeCardView.Content = layout;
       }

        static void OnItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            DwSwipePageView swipeCardView = (DwSwipePageView)bindable;

            INotifyCollectionChanged oldValueChanged = oldValue as INotifyCollectionChanged;
            if (oldValueChanged != null)
            {
                // Unhooking the old list keeps its later changes from reaching this control.
                oldValueChanged.CollectionChanged -= swipeCardView.OnItemSourceCollectionChanged;
            }

            INotifyCollectionChanged newValueChanged = newValue as INotifyCollectionChanged;
            
            // A null new source leaves the pages as they are and attaches no handler.
            if (swipeCardView.ItemsSource != null && swipeCardView.ItemsSource.Count > 0)
            {
                swipeCardView.Initialize();
            }

            if (newValueChanged != null)
            {
                newValueChanged.CollectionChanged += swipeCardView.OnItemSourceCollectionChanged;
            }
        }

        void OnItemSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Initializes while both pages are hidden, so a collection that starts empty and
            // then gains items gets its first page shown.
            if (ItemsSource.Count == 0)
            {
                // The index is left as it was; the views reappear once items are added.
                mPages[0].IsVisible = false;
                mPages[1].IsVisible = false;
            }
            else if (!(mPages[0].IsVisible || mPages[1].IsVisible) || mItemIndex >= ItemsSource.Count)
            {
                // Reached also when removals leave the index past the end, e.g. index 4 with 4
                // items left; Initialize clamps Position and takes the index from it.
                Initialize();
            }
        }

        void Initialize()
        {
            // Clamps Position to the last item when it is not below the item count; with 1 item
            // and Position 1 it becomes 0.
            if (ItemsSource.Count <= Position)
            {
                Position = ItemsSource.Count - 1;
            }

            // Only view 0 is bound here; it becomes the top view.
            View topView = mPages[0];
            topView.BindingContext = ItemsSource[Position];
            topView.IsVisible = true;
            // A zero length sets the translation at once; since each view sits at Y 0, this
            // returns a dragged view to (0, 0).
            topView.TranslateTo(0, -topView.Y, 0);
            ((RelativeLayout)Content).LowerChild(topView);

            // Lowering view 1 after view 0 puts it beneath view 0, matching mTopPosition = 0.
            View secondView = mPages[1];
            secondView.IsVisible = true;
            secondView.TranslateTo(0, -secondView.Y, 0);
            ((RelativeLayout)Content).LowerChild(secondView);

            mTopPosition = 0;
            mItemIndex = Position;

            // Runs here too, so listeners get the starting item.
            if (SwippedCommand != null)
            {
                SwippedCommand.Execute(ItemsSource[mItemIndex]);
            }
        }

        void OnPanUpdated(object sender, Xamarin.Forms.PanUpdatedEventArgs e)
        {
            // Canceled and other statuses are ignored, leaving a view wherever it was dragged.
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    HandleTouchStart();
                    break;

                case GestureStatus.Running:
                    HandleTouch((float)e.TotalX);
                    break;
                case GestureStatus.Completed:
                    HandleTouchEnd();
                    break;
            }
        }

        void HandleTouchStart()
        {
            mPageDistance = 0;
        }

        /// <summary>
        /// TotalX is cumulative from the pan's start, so it is applied directly as the translation.
        /// </summary>
        void HandleTouch(float differenceX)
        {
            if (mIgnoreTouch)
                return;

            View view = mPages[mTopPosition];

            if (view.IsVisible)
            {
                view.TranslationX = differenceX;
                mPageDistance = differenceX;
            }
        }

        /// <summary>
        /// While mIgnoreTouch is set, Running updates are dropped until both awaits finish.
        /// </summary>
        async void HandleTouchEnd()
        {
            mIgnoreTouch = true;

            View topCard = mPages[mTopPosition];

            // The distance is truncated first: with PageMoveDistance 50, a drag of -80 swipes,
            // while 50.9 becomes 50 and snaps back.
            if (Math.Abs((int)mPageDistance) > PageMoveDistance)
            {
                // Slides the view a full width further in the drag direction.
                await topCard.TranslateTo(mPageDistance > 0 ? this.Width : -this.Width,
                                          0,
                                          (uint)SwipeAnimationLength / 2,
                                          Easing.SpringOut);

                topCard.IsVisible = false;

                // A rightward drag goes to the previous item, wrapping 0 to Count - 1; a leftward
                // one goes to the next, e.g. with 3 items, 2 wraps to 0.
                if (0 < mPageDistance)
                {
                    mItemIndex--;
                    if (mItemIndex < 0)
                    {
                        mItemIndex = ItemsSource.Count - 1;
                    }
                }
                else if (mPageDistance < 0)
                {
                    mItemIndex++;
                    if (mItemIndex == ItemsSource.Count)
                    {
                        mItemIndex = 0;
                    }
                }

                await ShowNextCard();
            }
            else
            {
                
                // With the view at X and Y 0 this animates its translation back to (0, 0).
                await topCard.TranslateTo(-topCard.X, -topCard.Y, (uint)SwipeAnimationLength, Easing.SpringOut);
            }

            mIgnoreTouch = false;
        }

        /// <summary>
        /// Rebinds the layout's first child to the new item, readies the other view beneath the
        /// dragged one with zero translation and no binding, swaps mTopPosition, then updates
        /// Position and runs the command.
        /// </summary>
        async Task ShowNextCard()
        {
            ((RelativeLayout)Content).Children[0].BindingContext = ItemsSource[mItemIndex];

            int topPageIndex = NextCardIndex(mTopPosition);

            View topPage = mPages[topPageIndex];

            if (mItemIndex < ItemsSource.Count)
            {
                ((RelativeLayout)Content).LowerChild(topPage);
                // Any exception from the zero-length translation is dropped so the view is still
                // shown.
                try
                {
                    await topPage.TranslateTo(0, -topPage.Y, 0);
                }
                catch (Exception)
                {
                }
                topPage.BindingContext = null;
                topPage.IsVisible = true;
            }

            mTopPosition = NextCardIndex(mTopPosition);
            // Goes through the setter, which rebinds the first child again and updates two-way
            // bindings.
            Position = mItemIndex;

            if (SwippedCommand != null)
            {
                SwippedCommand.Execute(ItemsSource[mItemIndex]);
            }
        }

        /// <summary>
        /// Returns the other of the two view indexes.
        /// </summary>
        int NextCardIndex(int topIndex)
        {
            return topIndex == 0 ? 1 : 0;
        }

        /// <summary>
        /// With two views, this gives the same other index as NextCardIndex.
        /// </summary>
        int PrevCardIndex(int topIndex)
        {
            return topIndex == 0 ? 1 : 0;
        }
    }
}
