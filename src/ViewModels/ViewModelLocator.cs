/*
 * Builds the MVVM Light SimpleIoc container and exposes each view model as a property that XAML
 * bindings can resolve. The constructor points CommonServiceLocator at SimpleIoc.Default before
 * registering anything, so every getter resolves through that same container. The container
 * creates an instance on first request and returns it again afterwards, so Tsm yields one shared
 * TsmViewModel.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using Console_Configuration_Tool.Services;

namespace Console_Configuration_Tool.ViewModels
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// <para>
    /// See http://www.mvvmlight.net
    /// </para>
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // The configuration service is registered only outside the designer, so its
            // constructor, which starts a connection, does not run at design time.
            if (!GalaSoft.MvvmLight.ViewModelBase.IsInDesignModeStatic)
            {
                // Create run time view services and models
                SimpleIoc.Default.Register<IConfigurationService, ConfigurationService>();
            }

            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<CmsViewModel>();
            SimpleIoc.Default.Register<DesignManagementViewModel>();
            SimpleIoc.Default.Register<DirectoriesViewModel>();
            SimpleIoc.Default.Register<HardwareViewModel>();
            SimpleIoc.Default.Register<TsmViewModel>();
            SimpleIoc.Default.Register<AboutViewModel>();
        }

        public MainViewModel Main => ServiceLocator.Current.GetInstance<MainViewModel>();
        public CmsViewModel Cms => ServiceLocator.Current.GetInstance<CmsViewModel>();
        public DesignManagementViewModel DesignManagement => ServiceLocator.Current.GetInstance<DesignManagementViewModel>();
        public DirectoriesViewModel Directories => ServiceLocator.Current.GetInstance<DirectoriesViewModel>();
        public HardwareViewModel Hardware => ServiceLocator.Current.GetInstance<HardwareViewModel>();
        public TsmViewModel Tsm => ServiceLocator.Current.GetInstance<TsmViewModel>();

        public AboutViewModel About => ServiceLocator.Current.GetInstance<AboutViewModel>();

        public static void Cleanup()
        {
        }
    }
}
