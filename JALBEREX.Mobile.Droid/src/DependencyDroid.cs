/*
 * Wires the Android build's platform services into JALBEREX.Common.DependencyContainer. It first
 * fixes the settings file path, then installs a UnityDependencyService as the container's
 * DependencyService, then maps each common contract to an Android or shared implementation. The
 * dialog service and ORMOracle are registered as Singleton, and every other mapping here is
 * Transient.
 */
using JALBEREX.Mobile;
using JALBEREX.Mobile.Droid;
using JALBEREX.Mobile.Droid.Library;
using JALBEREX.Mobile.Droid.Library.Bluetooth;
using JALBEREX.Mobile.Droid.Services;

public static class DependencyDroid
{
    public static void RegisterDependencies()
    {
        // The path is absolute, in the same /sdcard/sysd folder that the service.txt check at the
        // end uses, and it is set before any other step of this method.
        JALBEREX.Common.XML.Configuration.CFG_FILE_NAME = "/sdcard/sysd/settings.xml";

        // Assigned before any Register call in this method, so every registration below is made
        // after the container has a DependencyService.
        JALBEREX.Common.DependencyContainer.DependencyService = new UnityDependencyService();

        JALBEREX.Common.DependencyContainer.Register<JALBEREX.Common.IDialogService, DialogServiceDroid>(JALBEREX.Common.InstanceType.Singleton);
        JALBEREX.Common.DependencyContainer.Register<JALBEREX.Common.IMediaService, MediaService>(JALBEREX.Common.InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<JALBEREX.Common.IAudioService, AudioServiceDroid>(JALBEREX.Common.InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<JALBEREX.Common.IKeyboardInteractionsService, KeyboardInteractionsService>(JALBEREX.Common.InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<JALBEREX.Common.ITextFileService, JALBEREX.Mobile.TextFileService>(JALBEREX.Common.InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<JALBEREX.Common.IRemoteTextFileService, RemoteTextFileServiceCore>(JALBEREX.Common.InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<JALBEREX.Common.ICloseApplication, CloseApplicationService>(JALBEREX.Common.InstanceType.Transient);
        JALBEREX.Common.DependencyContainer.Register<JALBEREX.Common.Bluetooth.IBluetoothService, JALBEREX.Mobile.Droid.Library.Bluetooth.SerialBluetoothService>(JALBEREX.Common.InstanceType.Transient);
        // ORMOracle is the only data-access mapping in this method with Singleton lifetime, while
        // IUnitOfWork just below is Transient.
        JALBEREX.Common.DependencyContainer.Register<JALBEREX.Common.IORM, JALBEREX.Common.ORM.ORMOracle>(JALBEREX.Common.InstanceType.Singleton);

        JALBEREX.Common.DependencyContainer.Register<JALBEREX.Common.IUnitOfWork, JALBEREX.Common.ORM.UnitOfWork>(JALBEREX.Common.InstanceType.Transient);

        JALBEREX.Common.DependencyContainer.Register<JALBEREX.Common.IUpdateService, UpdateServiceWebDroid>(JALBEREX.Common.InstanceType.Transient);

        // If service.txt is absent, the line below reads JALBEREXContext.UseAuthenticationService and
        // throws the value away.
        if (!System.IO.File.Exists("/sdcard/sysd/service.txt"))
        {
            _ = JALBEREX.Common.JALBEREXContext.UseAuthenticationService;
        }
    }
}
