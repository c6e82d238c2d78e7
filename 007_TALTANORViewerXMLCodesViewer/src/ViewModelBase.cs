/*
 * Base view model that raises PropertyChanged for a named property, so bound views refresh when a
 * derived class changes a value; it also carries an overridable tab header string.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TALTANOR.Viewer.XMLCodesViewer
{
    /// <summary>
    ///     ViewModelBase - Derives from INotifyPropertyChanged interface
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        #region Public properties.
        /// <summary>
        /// Property for the Tab's header
        /// </summary>
        public virtual string TabHeaderString { get; set; }
        #endregion

        /// <summary>
        /// The caller must pass the exact property name; when no handler is attached, nothing is
        /// raised.
        /// </summary>
        internal void RaisePropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion // INotifyPropertyChanged Members
    }
}
