/*
 * Supplies neutral defaults for color grading: the channel mixer starts as an identity mapping and
 * the full settings bundle takes each sub-setting's own defaultSettings. Each getter builds a
 * fresh value on every read.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace UnityEngine.PostProcessing
{
  [Serializable]
  public partial class ColorGradingModel : PostProcessingModel
  {
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public partial struct ChannelMixerSettings
    {
      public static ColorGradingModel.ChannelMixerSettings defaultSettings
      {
        get
        {
          // Red, green and blue form a 3x3 identity, e.g. red = (1, 0, 0) keeps full red weight
          // with no green or blue mixed in.
          return new ColorGradingModel.ChannelMixerSettings()
          {
            red = new Vector3(1f, 0.0f, 0.0f),
            green = new Vector3(0.0f, 1f, 0.0f),
            blue = new Vector3(0.0f, 0.0f, 1f),
            currentEditingChannel = 0
          };
        }
      }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public partial struct Settings
    {
      public static ColorGradingModel.Settings defaultSettings
      {
        get
        {
          return new ColorGradingModel.Settings()
          {
            tonemapping = ColorGradingModel.TonemappingSettings.defaultSettings,
            basic = ColorGradingModel.BasicSettings.defaultSettings,
            channelMixer = ColorGradingModel.ChannelMixerSettings.defaultSettings,
            colorWheels = ColorGradingModel.ColorWheelsSettings.defaultSettings,
            curves = ColorGradingModel.CurvesSettings.defaultSettings
          };
        }
      }
    }
  }
}
