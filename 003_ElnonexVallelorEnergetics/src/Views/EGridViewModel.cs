namespace Elnonex.Vallelor.Energetics.Views
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Input;
    using Elnonex.Vallelor.Energetics.ViewModels.Models;
    using Xamarin.Forms;

    /// <summary>
    /// The вью энергтеики.
    /// </summary>
    public class EGridViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Заполняет и читает Items.
        /// </summary>
        private List<CheckableGridModel> items;
        /// <summary>
        /// Заполняет и читает CheckedItem.
        /// </summary>
        private ICommand checkedItem;

        /// <summary>
        /// Происходит, когда CheckItem.
        /// </summary>
        public event System.EventHandler OnCheckItem;

        /// <summary>
        /// Заполняет и читает Items.
        /// </summary>
        public List<CheckableGridModel> Items
        {
            get
            {
                return this.items; 
            }

            set
            {
                // Reference comparison only, so assigning the same list again raises nothing.
                // Adding to or removing from the list never notifies either, because List<T>
                // reports no changes. Assign a new list to refresh bindings.
                if (this.items == value)
                {
                    return; 
                }

                this.items = value; 
                this.OnPropertyChanged("Items"); 
            }
        }

        /// <summary>
        /// Заполняет и читает CheckedItem.
        /// </summary>
        public ICommand CheckedItem
        {
            get
            {
                return this.checkedItem; 
            }

            protected set
            {
                if (this.checkedItem == value)
                {
                    return; 
                }

                this.checkedItem = value; 
                this.OnPropertyChanged("CheckedItem"); 
            }
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="EGridViewModel"/>.
        /// </summary>
        public EGridViewModel()
            : base()
        {
            // Runs before anyone can subscribe, so this notification reaches no listener. It makes
            // Items start empty rather than null.
            this.Items = new List<CheckableGridModel>();
            
            // Команда, которая будет выбрасывать ивет
            this.CheckedItem = new Command(() => { this.OnCheckItem?.Invoke(this, null); });
        }

        /// <summary>
        /// Targets the compiler-generated backing field, so subscribed handlers are left out when
        /// the object is serialized.
        /// </summary>
        [field: System.NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Происходит, когда свойство изменилось
        /// </summary>
        /// <param name="propertyName">Имя свойства</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
