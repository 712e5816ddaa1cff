/*
 * Holds the display state of one bit for a bindable list. It keeps two separate images: a checkbox
 * image that follows IsBitValue, and a bit image fixed from the value passed at construction. The
 * one-argument constructor creates a hidden entry with no description, and the three-argument one
 * creates a visible entry.
 */
using Prism.Mvvm;

namespace DriveWizard.UI.Dialog
{
    public class BitData : BindableBase
    {
        private bool isBitValue;
        private string checkBoxIcon;
        private string bitIcon;

        public int BitPosition { get; set; }
        public string Description { get; set; }
        public bool IsVisible { get; set; }

        public bool IsBitValue
        {
            get
            {
                return this.isBitValue;
            }
            set
            {
                this.SetProperty(ref this.isBitValue, value);

                // The checkbox image is recomputed on every set. Changing the On/Off file names
                // afterwards has no effect until the value is set again.
                CheckBoxIcon = value ? this.CheckBoxOnIconFile : this.CheckBoxOffIconFile;
            }
        }

        public string CheckBoxIcon
        {
            get
            {
                return this.checkBoxIcon;
            }
            set
            {
                this.SetProperty(ref this.checkBoxIcon, value);
            }
        }

        public string BitIcon
        {
            get
            {
                return this.bitIcon;
            }
            set
            {
                this.SetProperty(ref this.bitIcon, value);
            }
        }

        public string CheckBoxOnIconFile { get; set; } = "btn_check_on.png";
        public string CheckBoxOffIconFile { get; set; } = "btn_check_off.png";
        public string BitOnIconFile { get; set; } = "bit_on.png";
        public string BitOffIconFile { get; set; } = "bit_off.png";

        /// <summary>
        /// A hidden entry in which neither icon is assigned, so both stay null.
        /// </summary>
        public BitData(int bitPosition)
        {
            this.BitPosition = bitPosition;
            this.IsVisible = false;
        }

        public BitData(int bitPosition, string description, bool isValue)
        {
            this.BitPosition = bitPosition;
            this.Description = description;

            // The bit image shows the value passed in. It is separate from the checkbox, which
            // always starts unchecked below regardless of isValue.
            this.BitIcon = isValue ? this.BitOnIconFile : this.BitOffIconFile;
            // Setting false through the property also gives CheckBoxIcon its off image. The
            // property initialisers have already run by then, so the file names are available
            // here.
            this.IsBitValue = false;
            this.IsVisible = true;
        }
    }
}
