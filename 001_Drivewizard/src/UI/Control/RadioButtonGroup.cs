/*
 * Keeps a list of items in which at most one is selected, and exposes a command that selects an
 * item by its id. The command clears every other selection, marks the match, and then fires
 * ChangeChackedAction. Items report selection changes and swap their icon through property change
 * notification. After Dispose, the list and command are null, so further calls throw.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;

namespace DriveWizard.UI.Control
{
    public class RadioButtonGroup
    {
        private ObservableCollection<RadioButtonItem> radioButtonItems;

        public Action ChangeChackedAction { get; set; }

        public DelegateCommand<Object> ClickCommand { get; set; }

        public RadioButtonGroup()
        {
            this.radioButtonItems = new ObservableCollection<RadioButtonItem>();

            // Convert.ToInt32 turns a null parameter into 0 and throws on a non-numeric string.
            // With duplicate ids, only the first match is used.
            this.ClickCommand = new DelegateCommand<Object>((object p) =>
            {
                int id = Convert.ToInt32(p);

                var item = this.radioButtonItems.FirstOrDefault(x => x.Id == id);
                if (item != null && !item.IsSelected)
                {
                    foreach (var selectItem in this.radioButtonItems.Where(x => x.IsSelected))
                    {
                        selectItem.IsSelected = false;
                    }

                    item.IsSelected = true;
                }

                // The callback runs after every click, even when the clicked item was already
                // selected or no item has that id.
                if (this.ChangeChackedAction != null)
                {
                    this.ChangeChackedAction.Invoke();
                }
            });
        }

        public RadioButtonItem this[int index]
        {
            get
            {
                // An index at or past Count gives null. A negative index still reaches the
                // collection and throws.
                if (this.radioButtonItems.Count <= index)
                {
                    return null; 
                }

                return this.radioButtonItems[index];
            }
        }

        public void Add(int id, string text, bool isSelect = false)
        {
            // Only a selected new item clears the others, so adding unselected items can leave the
            // group with nothing selected.
            if (isSelect)
            {
                foreach (var heckedItem in this.radioButtonItems.Where((RadioButtonItem x) => x.IsSelected))
                {
                    heckedItem.IsSelected = false;
                }
            }


            var radoiButtonItem = new RadioButtonItem()
            {
                Id = id,
                Text = text,
                IsSelected = isSelect,
            };

            this.radioButtonItems.Add(radoiButtonItem);
        }

        public RadioButtonItem GetSelectedItem()
        {
            // Returns null when no item is selected.
            return this.radioButtonItems.FirstOrDefault(x => x.IsSelected);
        }

        public void Dispose()
        {
            this.ChangeChackedAction = null;
            this.ClickCommand = null;

            this.radioButtonItems.Clear();
            this.radioButtonItems = null;
        }
    }

    public class RadioButtonItem : BindableBase
    {
        private string icon;

        public int Id { get; set; }

        public string Text { get; set; }

        public string Icon
        {
            get => this.icon;
            set { SetProperty(ref this.icon, value); }
        }

        private bool isSelected;

        public bool IsSelected
        {
            get => this.isSelected;
            set
            {
                SetProperty(ref this.isSelected, value);

                // The icon is reassigned on every set, even when the selection value is unchanged.
                this.Icon = value ? "bit_on.png" : "bit_off.png";
            }
        }
    }
}
