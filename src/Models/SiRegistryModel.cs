/*
 * Points per-application setup defaults at a data partition, but only when the computer system
 * reports one fixed manufacturer string. It queries WMI first for the computer system and then for
 * volumes. It picks the first qualifying local volume labelled as a backup or data partition with
 * enough free space. It then rewrites a fixed set of subkeys under the 64-bit HKLM SetupDefaults
 * key so that their values name folders on that volume's root. All work happens in one method with
 * no shared state, and every failure ends silently.
 */
namespace RallaLin.Models
{
    using System;
    using System.IO;
    using System.Management;
    using Microsoft.Win32;

    /// <summary>
    /// Keeps no state; each call queries WMI again and rebuilds the registry subkeys from scratch.
    /// </summary>
    internal class SiRegistryModel
    {
        /// <summary>
        /// Returns nothing and catches every exception, so callers cannot tell whether the defaults
        /// were written. Writing under HKLM needs matching rights, and if a later subkey fails, the
        /// subkeys already rewritten stay changed.
        /// </summary>
        public void UpdateSetupDefaults()
        {
            try
            {
                ManagementObjectSearcher searcherForLocalComputer = new ManagementObjectSearcher(@"SELECT * FROM Win32_ComputerSystem");
                ManagementObjectCollection objectCollectionForLocalComputer = searcherForLocalComputer.Get();

                // Any instance whose manufacturer differs ends the method, while an empty
                // collection lets it carry on. A missing Manufacturer value makes ToString throw,
                // and the outer catch turns that into a silent exit.
                foreach (ManagementObject manageObjLocalComputer in objectCollectionForLocalComputer)
                {
                    if (!manageObjLocalComputer["Manufacturer"].ToString().Equals("Evvovik Dental Systems GmbH"))
                    {
                        return;
                    }
                }

                ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"SELECT * FROM Win32_Volume");
                ManagementObjectCollection objectCollection = searcher.Get();

                string driveRoot = string.Empty;
                bool found = false;
                // Volumes are taken in WMI enumeration order and the first one that qualifies
                // wins: once found is set, the next pass breaks out.
                foreach (ManagementObject ob in objectCollection)
                {
                    if (found)
                    {
                        break;
                    }

                    uint driveType = (uint)ob["DriveType"];
                    // 3 is the Win32_Volume DriveType for a local disk, so removable, network and
                    // optical volumes are skipped.
                    const uint DRIVE_LOCAL = 3;
                    if (DRIVE_LOCAL == driveType)
                    {
                        // A null BootVolume would throw on unboxing outside the inner try and
                        // abort the whole method through the outer catch.
                        bool isBootVolume = (bool)ob["BootVolume"];
                        bool isDirty = false;
                        // If DirtyBitSet cannot be read, the volume is treated as clean rather
                        // than skipped.
                        try
                        {
                            isDirty = (bool)ob["DirtyBitSet"];
                        }
                        catch
                        {
                        }

                        if ((!isDirty) && (!isBootVolume))
                        {
                            // A volume with a null label, free space or drive letter throws here
                            // and is passed over. The drive letter is read before found is set, so
                            // such a throw leaves found false.
                            try
                            {
                                ulong freeSpace = (ulong)ob["FreeSpace"];
                                string label = ob["Label"].ToString();
                                // 4294967296 bytes is 2^32, or 4 GiB, and the limit applies to
                                // both labels. A labelled volume with 3 GiB free hits continue,
                                // and the search moves on to the next volume.
                                const ulong LOWERBOUND_BACKUPPARTITION_BYTES = 4294967296; /* 4 GB */
                                if (string.Equals(label, "HD_Backup"))
                                {
                                    if (LOWERBOUND_BACKUPPARTITION_BYTES > freeSpace)
                                    {
                                        continue;
                                    }

                                    driveRoot = ob["DriveLetter"].ToString();
                                    found = true;
                                }

                                // This label is checked on its own, not after the backup label. A
                                // volume can match at most one label, and the loop takes whichever
                                // qualifying volume comes first.
                                if (string.Equals(label, "HD_Data"))
                                {
                                    if (LOWERBOUND_BACKUPPARTITION_BYTES > freeSpace)
                                    {
                                        continue;
                                    }

                                    driveRoot = ob["DriveLetter"].ToString();
                                    found = true;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                if (!found)
                {
                    return;
                }

                // Guards against a drive letter that came back as an empty string.
                if (string.IsNullOrEmpty(driveRoot))
                {
                    return;
                }

                // Without the trailing separator, Path.Combine("E:", "Data") would give the
                // drive-relative "E:Data"; with it the result is "E:\Data".
                driveRoot += "\\";

                // The 64-bit view is opened explicitly so that a 32-bit process writes the same
                // keys a 64-bit one would, not the redirected node.
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    string subKey = @"Software\Evvovik Dental Systems\SetupDefaults\CEREC";
                    // Deleting the whole tree first, which does not throw if the key is absent,
                    // and then recreating it drops any values other than those set below. The same
                    // delete-then-create pattern repeats for each subkey that follows.
                    localKey.DeleteSubKeyTree(subKey, false);

                    using (RegistryKey rk = localKey.CreateSubKey(subKey))
                    {
                        if (rk != null)
                        {
                            string dataDir = Path.Combine(driveRoot, "Data");
                            rk.SetValue("Data", dataDir, RegistryValueKind.String);
                        }
                    }
                }

                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    string subKey = @"Software\Evvovik Dental Systems\SetupDefaults\CERECOrtho";
                    localKey.DeleteSubKeyTree(subKey, false);

                    using (RegistryKey rk = localKey.CreateSubKey(subKey))
                    {
                        if (rk != null)
                        {
                            string dataDir = Path.Combine(driveRoot, "Data");
                            rk.SetValue("Data", dataDir, RegistryValueKind.String);
                        }
                    }
                }

                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    string subKey = @"Software\Evvovik Dental Systems\SetupDefaults\CERECPremium";
                    localKey.DeleteSubKeyTree(subKey, false);

                    using (RegistryKey rk = localKey.CreateSubKey(subKey))
                    {
                        if (rk != null)
                        {
                            // This subkey receives two folders, Data and CAMdata, each directly
                            // under the chosen volume's root.
                            string dataDir = Path.Combine(driveRoot, "Data");
                            rk.SetValue("Data", dataDir, RegistryValueKind.String);
                            string camDir = Path.Combine(driveRoot, "CAMdata");
                            rk.SetValue("CAMData", camDir, RegistryValueKind.String);
                        }
                    }
                }

                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    string subKey = @"Software\Evvovik Dental Systems\SetupDefaults\CERECPremiumCAM";
                    localKey.DeleteSubKeyTree(subKey, false);

                    using (RegistryKey rk = localKey.CreateSubKey(subKey))
                    {
                        if (rk != null)
                        {
                            string camDir = Path.Combine(driveRoot, "CAMdata");
                            rk.SetValue("CAMData", camDir, RegistryValueKind.String);
                        }
                    }
                }

                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    string subKey = @"Software\Evvovik Dental Systems\SetupDefaults\inLab";
                    localKey.DeleteSubKeyTree(subKey, false);

                    using (RegistryKey rk = localKey.CreateSubKey(subKey))
                    {
                        if (rk != null)
                        {
                            string dataDir = Path.Combine(driveRoot, "Data");
                            rk.SetValue("Data", dataDir, RegistryValueKind.String);
                            string camDir = Path.Combine(driveRoot, "CAMdata");
                            rk.SetValue("CAMData", camDir, RegistryValueKind.String);
                        }
                    }
                }

                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    string subKey = @"Software\Evvovik Dental Systems\SetupDefaults\inLabCAM";
                    localKey.DeleteSubKeyTree(subKey, false);

                    using (RegistryKey rk = localKey.CreateSubKey(subKey))
                    {
                        if (rk != null)
                        {
                            // This subkey gets three folders, none of them Data.
                            string camDir = Path.Combine(driveRoot, "CAMdata");
                            rk.SetValue("CAMData", camDir, RegistryValueKind.String);
                            string commonDir = Path.Combine(driveRoot, "CommonData");
                            rk.SetValue("CommonData", commonDir, RegistryValueKind.String);
                            string camarchiveDir = Path.Combine(driveRoot, "CAMarchive");
                            rk.SetValue("CAMarchive", camarchiveDir, RegistryValueKind.String);
                        }
                    }
                }

                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    string subKey = @"Software\Evvovik Dental Systems\SetupDefaults\EvvovikConnect";
                    localKey.DeleteSubKeyTree(subKey, false);

                    using (RegistryKey rk = localKey.CreateSubKey(subKey))
                    {
                        if (rk != null)
                        {
                            string dataDir = Path.Combine(driveRoot, "Data");
                            rk.SetValue("Data", dataDir, RegistryValueKind.String);
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
