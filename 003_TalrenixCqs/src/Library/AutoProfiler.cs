using System;
using System.Collections.Generic;
using System.IO;

namespace Talrenix.Cqs.Library
{
    /// <summary>
    /// Used to auto load channel models that require a profile to
    /// be specified. 
    /// </summary>
    public static class AutoProfiler
    {
        /// <summary>
        /// A flag enumeration of error code from
        /// trying to load a profile. The errors
        /// can be combined using the | symbol
        /// to express multiple errors. 
        /// </summary>
        [Flags]
        public enum LoadProfileError
        {
            /// <summary>
            /// No error occurred.
            /// </summary>
            None = 0x00000000,
            /// <summary>
            /// The identification of the channel is invalid.
            /// </summary>
            InvalidId = 0x00000001,
            /// <summary>
            /// The channel number is invalid.
            /// </summary>
            InvalidChannel = 0x00000002,
            /// <summary>
            /// Access was denied to the directory or file.
            /// </summary>
            AccessDenied = 0x00000004,
            /// <summary>
            /// There was an error communicating with the device.
            /// </summary>
            DeviceCommError = 0x00000008,
            /// <summary>
            /// The profile was not found, so it was created automatically
            /// with zero parameters by the library.
            /// </summary>
            AutoCreateDefaults = 0x00000010,
            /// <summary>
            /// The file is not a valid profile type.
            /// </summary>
            InvalidProfile = 0x00000020,
            /// <summary>
            /// The file path contains an illegal character. 
            /// </summary>
            IllegalCharacterInFilePath = 0x00000040,
            /// <summary>
            /// The profile was not found.
            /// </summary>
            ProfileNotFound = 0x00000080,
            /// <summary>
            /// The file extension was not a valid settings or machine extension.
            /// </summary>
            InvalidFileExtension = 0x00000100
        }

        /// <summary>
        /// All the current CQS models connected to the software.
        /// </summary>
        private static List<CqsDeviceModel> _models = new List<CqsDeviceModel>();

        /// <summary>
        /// Loads a profile into the channel of the CQS model with
        /// the specified identification.
        /// </summary>
        /// <param name="path">The full path to the settings file.</param>
        /// <param name="id">The identification of the CQS model.</param>
        /// <param name="channel">The channel to load the profile
        /// into.</param>
        /// <param name="autoCreate">Whether a missing profile is created.</param>
        /// <returns>the errors that occurred</returns>
        public static LoadProfileError LoadProfile(String path, int id, int channel, Boolean autoCreate = true)
        {
            CqsDeviceModel model = GetModelWith(id);
            return LoadProfile(path, model, channel, autoCreate);
        }

        /// <summary>
        /// This method will pass in the CqsDeviceModel instead of the serial Id number.
        /// When using eCQS, this is the route necessary to assign profiles since
        /// Each channel is a CQSDeviceModel. 
        /// </summary>
        /// <param name="path"></param>
        /// <param name="model"></param>
        /// <param name="channel"></param>
        /// <param name="autoCreate"></param>
        /// <returns></returns>
        public static LoadProfileError LoadProfile(String path, CqsDeviceModel model, int channel, Boolean autoCreate = true)
        {
            LoadProfileError errors = LoadProfileError.None;

            if (model == null)
            {
                return LoadProfileError.InvalidId;
            }

            Talrenix.Cqs.Protocol.IChannelSettings channelSettings = null;
            Talrenix.Cqs.Protocol.IDeviceSettings deviceSettings = null;
            Talrenix.Cqs.Protocol.IOutputSettings output = null;
            Talrenix.Cqs.Protocol.IInputSettings input = null;

            String ext = Path.GetExtension(path);

            // If the file is missing and must not be auto created,
            // the profile cannot be found.
            if (!File.Exists(path) && !autoCreate)
                return LoadProfileError.ProfileNotFound;

            if (!File.Exists(path) & autoCreate)
            {
                // Attempt to get the default profile for the device that requires
                // a profile. These will then be saved so as to stand for a file that
                // already existed.
                try
                {
                    channelSettings = Talrenix.Cqs.Protocol.ChannelSettings.Default;
                    deviceSettings = Talrenix.Cqs.Protocol.DeviceSettings.Default;
                    output = Talrenix.Cqs.Protocol.OutputSettings.Default;
                    input = Talrenix.Cqs.Protocol.InputSettings.Default;
                }
                catch { errors |= LoadProfileError.DeviceCommError; }

                // Try to save the profile data into the file, then auto load it. 
                try
                {
                    errors |= LoadProfileError.AutoCreateDefaults;

                    // Determine if it is a settings file or a machine file and
                    // save them accordingly.
                    if (ext.ToLower() == ".settings")
                    {
                        int maxChannelCount = model.ChannelCount;

                        if (channel < 1 || channel > maxChannelCount)
                        {
                            return LoadProfileError.InvalidChannel;
                        }

                        CqsFiles.SaveSettings(path, channelSettings, deviceSettings);
                    }
                    else if (ext.ToLower() == ".machine")
                    {
                        CqsFiles.SaveSettings(path, deviceSettings, input, output);
                    }
                    else
                    {
                        return LoadProfileError.InvalidFileExtension;
                    }
                }
                catch
                {
                    return LoadProfileError.AccessDenied;
                }
            }

            if (ext.ToLower() == ".settings")
            {
                if (channel < 1 || channel > model.ChannelCount)
                    return LoadProfileError.InvalidChannel;

                // Now try to actually load the profile.
                CqsFiles.LoadSettings(path, (ushort)channel, out channelSettings, out deviceSettings);

                // Load the device configurations into the device via
                // the API.
                if (channelSettings != null)
                    if (!model.Write(channelSettings))
                        errors |= LoadProfileError.DeviceCommError;
            }
            else if (ext.ToLower() == ".machine")
            {
                CqsFiles.LoadSettings(path, (ushort)channel, out deviceSettings, out input, out output);

                if (input != null)
                    if (!model.Write(input))
                        errors |= LoadProfileError.DeviceCommError;
                if (output != null)
                    if (!model.Write(output))
                        errors |= LoadProfileError.DeviceCommError;
            }
            else
            {
                return LoadProfileError.InvalidFileExtension;
            }

            return errors;
        }

        public static void GetDeviceList(out Int32[] numbers, out String[] descriptions)
        {
            lock (_models)
            {
                numbers = new Int32[_models.Count];
                descriptions = new String[_models.Count];

                for (int ix = 0; ix < numbers.Length; ix++)
                {
                    numbers[ix] = _models[ix].Id;
                    descriptions[ix] = _models[ix].ToString();
                }
            }
        }

        /// <summary>
        /// Adds a CQS model to the inner collection so that it
        /// can be seen by the auto profiler.
        /// </summary>
        /// <param name="model"></param>
        public static void Add(CqsDeviceModel model)
        {
            lock (_models)
            {
                if (_models.Contains(model)) return;
                // Add the model.
                model.Disposed += OnModelDisposed;
                _models.Add(model);
            }
        }

        /// <summary>
        /// Called when the model is disposed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnModelDisposed(Object sender, EventArgs e)
        {
            // Remove the model.
            lock (_models)
            {
                _models.Remove(sender as CqsDeviceModel);
            }
        }

        /// <summary>
        /// Finds the model in the collection that matches the
        /// specified identification.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private static CqsDeviceModel GetModelWith(int id)
        {
            lock (_models)
            {
                foreach (CqsDeviceModel m in _models)
                    if (m.Id == id)
                        return m;
                
                return null;
            }
        }
    }
}
