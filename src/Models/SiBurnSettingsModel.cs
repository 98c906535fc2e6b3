/*
 * Reads the computer's reported manufacturer through WMI and continues only on an exact match with
 * one fixed name. It then scans WMI volumes for a fixed, clean, non-boot volume labeled HD_Backup
 * or HD_Data that has enough free space. When it finds one, it keeps that volume's drive letter
 * and writes a Burn PackageCache policy under the 64-bit machine registry pointing at that drive.
 * Each step runs only if the step before it set its flag. All of the work happens inside the
 * constructor, and the outcome is left in the public properties.
 */
using System;
using System.IO;
using System.Management;
using Microsoft.Win32;

namespace RallaLin.Models
{
	/// <summary>
	/// Decides on construction whether this machine's Burn package cache should move to a data
	/// partition, and writes that policy at once when it should. Only a Evvovik Dental Systems GmbH
	/// workstation with a qualifying partition ever gets the registry change.
	/// </summary>
	internal class SiBurnSettingsModel
	{
        /// <summary>
        /// Set by the volume scan once a qualifying volume is found; the scan also reads it as its
        /// stop signal, and the constructor requires it before writing the registry policy.
        /// </summary>
        public bool IsSecondPartitionPresent { get; set; }
        public bool IsCadcamSystem { get; set; }
        /// <summary>
        /// Drive letter of the chosen volume as WMI reports it, for example "D:"; it stays null
        /// until the volume scan succeeds.
        /// </summary>
        public string DeviceID { get; set; }
        private SiBootstrapperApplicationModel appModel { get; set; }

        public SiBurnSettingsModel(SiBootstrapperApplicationModel appModel)
        {
            this.appModel = appModel;
            IsSecondPartitionPresent = false;
            IsCadcamSystem = false;
            // The manufacturer check must run first, because the volume scan and the registry
            // write are both skipped unless it set IsCadcamSystem.
            checkManufacturer();
            if (IsCadcamSystem == true)
            {
                findNewPackageCacheLocation();
                if(IsSecondPartitionPresent == true)
                {
                    ConfigurePackageCache();
                }
            }
        }

        public void ConfigurePackageCache()
        {
            try
            {
                // The 64-bit view is opened explicitly so the policy lands in the native hive even
                // when this process runs as 32-bit.
                var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                var subKeyPath = @"Software\Policies\Wix\Burn";
                var subKey = hklm.OpenSubKey(subKeyPath);

                // A policy key that already exists is left as it is, whatever values it holds;
                // only a missing key is created and filled.
                if (subKey == null)
                {
                    // The added backslash makes the path rooted: with DeviceID "D:" this yields
                    // D:\PackageCache, whereas combining "D:" directly would give the
                    // drive-relative D:PackageCache.
                    string packageCacheLocation = Path.Combine(this.DeviceID + "\\", "PackageCache");

                    subKey = hklm.CreateSubKey(subKeyPath);
                    subKey.SetValue("PackageCache", packageCacheLocation, RegistryValueKind.String);
                    appModel.LogMessage("ConfigurePackageCache - Burn Package Cache redirected to " + packageCacheLocation);
                    subKey.Close();
                    return;
                }

                appModel.LogMessage("ConfigurePackageCache - Burn Package Cache Policy already present!");
            }
            catch
            {

            }
        }


        /// <summary>
        /// Walks every Win32_ComputerSystem instance; the first one whose Manufacturer differs from
        /// the fixed name logs and returns, while each matching one sets IsCadcamSystem.
        /// </summary>
        private void checkManufacturer()
        {
            //Read the ManagementObjectSearcher information for checking manufacturer
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystem");
            foreach (ManagementObject wmi in searcher.Get())
            {
                if (wmi["Manufacturer"].ToString().Equals("Evvovik Dental Systems GmbH") == false)
                {
                    appModel.LogMessage("CheckManufacturer - System Manufacturer is not Evvovik Dental Systems GmbH!");
                    return;
                }

                IsCadcamSystem = true;
            }
        }

        private void findNewPackageCacheLocation()
        {
            //Read the ManagementObjectSearcher information for checking the drives/volumes
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Volume");
            foreach (ManagementObject wmi in searcher.Get())
            {
                // Once a volume has been chosen, the next iteration ends the scan, so the first
                // qualifying volume in WMI enumeration order wins.
                if (this.IsSecondPartitionPresent == true)
                {
                    return;
                }

                //operate on fixed hard drives only
                if (uint.Parse(wmi["DriveType"].ToString()) != 3)
                {
                    continue;
                }

                bool isDirty = false;

                // If DirtyBitSet is missing or not a bool, the cast throws and the volume is
                // treated as not dirty.
                try
                {
                    isDirty = (bool)wmi["DirtyBitSet"];
                }
                catch
                {
                }


                //not a dirty drive
                if (!(bool)(isDirty == true))
                {
                    //not a boot volume
                    if (!(bool)wmi["BootVolume"])
                    {
                        try
                        {
                            // Parse or cast failures for this volume are caught below, so a volume
                            // with unreadable values only skips itself and the scan goes on.
                            ulong FreeSpace = ulong.Parse(wmi["FreeSpace"].ToString());
                            string label = (string)wmi["Label"];

                            if (string.Equals(label, "HD_Backup"))
                            {
                                // 53687091200 bytes is 50 × 1024³; a labeled volume with less free
                                // space is passed over and the scan moves to the next volume.
                                if (FreeSpace < 53687091200)
                                    continue;

                                DeviceID = wmi["DriveLetter"].ToString();
                                this.IsSecondPartitionPresent = true;
                            }
                            if (string.Equals(label, "HD_Data"))
                            {
                                if (FreeSpace < 53687091200)
                                    continue;

                                DeviceID = wmi["DriveLetter"].ToString();
                                this.IsSecondPartitionPresent = true;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
    }
}
