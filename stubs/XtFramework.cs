// Stand-in for the maker's plug-in host interfaces (DortaTro.XtFramework): only the members that
// 001's ScannerDataViewerService implements. The real host loads the plug-in through them.
using System;
using System.Collections.ObjectModel;

namespace DortaTro.XtFramework
{
    public interface IXtServiceBroker
    {
    }

    public interface IXtServiceProvider
    {
        void Initialize(IXtServiceBroker broker);

        string Name { get; }

        ReadOnlyCollection<Type> RequiredServices { get; }

        ReadOnlyCollection<Type> SupportedServices { get; }
    }
}
