// Stand-in for CarouselView.FormsPlugin.Abstractions.CarouselViewControl: a swipeable row of pages, one per
// item of ItemsSource, each built from ItemTemplate (a DataTemplateSelector picks per item) with the item as
// its binding context. The page at Position is the control's content. Nothing is drawn: there is no swipe,
// Position moves through its binding; AnimateTransition and Orientation are kept but change nothing.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical,
    }

    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource),
            typeof(IEnumerable), typeof(CarouselViewControl), null,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate),
            typeof(DataTemplate), typeof(CarouselViewControl), null,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).Rebuild());

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position),
            typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).ShowCurrent());

        public static readonly BindableProperty AnimateTransitionProperty = BindableProperty.Create(nameof(AnimateTransition),
            typeof(bool), typeof(CarouselViewControl), true);

        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation),
            typeof(CarouselViewOrientation), typeof(CarouselViewControl), CarouselViewOrientation.Horizontal);

        private readonly List<object> mItems = new List<object>();
        private readonly List<View> mPages = new List<View>();

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>Index of the page shown.</summary>
        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public bool AnimateTransition
        {
            get => (bool)GetValue(AnimateTransitionProperty);
            set => SetValue(AnimateTransitionProperty, value);
        }

        public CarouselViewOrientation Orientation
        {
            get => (CarouselViewOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        private int Clamp(int position) => mItems.Count == 0 ? 0 : System.Math.Max(0, System.Math.Min(mItems.Count - 1, position));

        private void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged oldNotify) oldNotify.CollectionChanged -= OnCollectionChanged;
            if (newSource is INotifyCollectionChanged newNotify) newNotify.CollectionChanged += OnCollectionChanged;
            Rebuild();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add when e.NewStartingIndex >= 0:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        mItems.Insert(e.NewStartingIndex + i, e.NewItems[i]);
                        mPages.Insert(e.NewStartingIndex + i, null);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0:
                    mItems.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                    mPages.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace when e.NewStartingIndex >= 0:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        mItems[e.NewStartingIndex + i] = e.NewItems[i];
                        mPages[e.NewStartingIndex + i] = null;
                    }
                    break;
                case NotifyCollectionChangedAction.Move when e.OldStartingIndex >= 0 && e.NewStartingIndex >= 0:
                    var item = mItems[e.OldStartingIndex];
                    var page = mPages[e.OldStartingIndex];
                    mItems.RemoveAt(e.OldStartingIndex);
                    mPages.RemoveAt(e.OldStartingIndex);
                    mItems.Insert(e.NewStartingIndex, item);
                    mPages.Insert(e.NewStartingIndex, page);
                    break;
                default:
                    Rebuild();
                    return;
            }
            Reposition();
        }

        /// <summary>Takes the items afresh and drops the pages built so far.</summary>
        private void Rebuild()
        {
            mItems.Clear();
            mPages.Clear();
            if (ItemsSource != null) mItems.AddRange(ItemsSource.Cast<object>());
            mPages.AddRange(Enumerable.Repeat<View>(null, mItems.Count));
            Reposition();
        }

        /// <summary>Brings Position back inside the items when they no longer reach it, then shows the page there.</summary>
        private void Reposition()
        {
            var clamped = Clamp(Position);
            if (mItems.Count > 0 && clamped != Position) Position = clamped;
            else ShowCurrent();
        }

        private void ShowCurrent()
        {
            if (mItems.Count == 0)
            {
                Content = null;
                return;
            }
            var index = Clamp(Position);
            var page = mPages[index] ?? (mPages[index] = CreatePage(mItems[index]));
            if (Content != page) Content = page;
        }

        private View CreatePage(object item)
        {
            var template = ItemTemplate;
            if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, this);
            if (template == null) return item as View ?? new Label { Text = item?.ToString() };
            var content = template.CreateContent();
            var view = content as View ?? (content as ViewCell)?.View;
            if (view != null) view.BindingContext = item;
            return view;
        }
    }
}
