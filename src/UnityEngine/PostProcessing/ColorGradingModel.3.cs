using System;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public partial class ColorGradingModel : PostProcessingModel
    {
        [Serializable]
        public partial struct ChannelMixerSettings
        {
            /// <summary>
            /// The identity matrix: each output channel takes only its own input channel, so
            /// colours pass through unchanged.
            /// </summary>
            public static ChannelMixerSettings defaultSettings
            {
                get 
                {
                    // A new value is built on every call, so editing the result never alters later
                    // defaults.
                    return new ChannelMixerSettings
                    {
                        red = new Vector3(1f, 0f, 0f),
                        green = new Vector3(0f, 1f, 0f),
                        blue = new Vector3(0f, 0f, 1f),
                        currentEditingChannel = 0
                    };
                }
            }
        }

        [Serializable]
        public partial struct Settings
        {
            /// <summary>
            /// Built from each sub-model's own defaults, so a change to any of them carries through
            /// to here.
            /// </summary>
            public static Settings defaultSettings
            {
                get
                {
                    return new Settings
                    {
                        tonemapping = TonemappingSettings.defaultSettings,
                        basic = BasicSettings.defaultSettings,
                        channelMixer = ChannelMixerSettings.defaultSettings,
                        colorWheels = ColorWheelsSettings.defaultSettings,
                        curves = CurvesSettings.defaultSettings
                    };
                }
            }
        }
    }
}
