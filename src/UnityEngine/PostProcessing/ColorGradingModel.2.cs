using System;
using UnityEngine;

namespace UnityEngine.PostProcessing
{
	[Serializable]
	public partial class ColorGradingModel : PostProcessingModel
	{
		[Serializable]
		public partial struct ChannelMixerSettings
		{
			public static ChannelMixerSettings defaultSettings
			{
				get
				{
					// Identity mix: each output channel takes only its own input, so colours pass
					// unchanged.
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
			public static Settings defaultSettings
			{
				get
				{
					// Every sub-setting starts at its own default.
					return new Settings
					{
						tonemapping = TonemappingSettings.defaultSettings,
						basic = BasicSettings.defaultSettings,
						channelMixer = ChannelMixerSettings.defaultSettings,
						colorWheels = ColorWheelsSettings.defaultSettings,
						curves = CurvesSettings.defaultSettings,
					};
				}
			}
		}
	}
}
