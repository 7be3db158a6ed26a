/*
 * Builds the settings panel in Start: each slider or toggle is paired with a Setting tied to a
 * key, whose onChangedOrLoaded applies the value to the screen, audio, quality, frame rate or
 * locale and rewrites the control's label and position. Discrete choices are whole-number slider
 * indices into lists: available locales, Screen.resolutions, target frame rates and quality keys.
 * Every Setting is registered, which calls its Load, before the panel hides itself at the end of
 * Start. The save, reset and save-and-quit buttons and the version text are wired here too, and
 * OnDestroy unregisters every setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
    /// <summary>
    /// Frame-rate choices indexed by the fps slider; the int.MaxValue entry is labeled as
    /// unlimited.
    /// </summary>
    static readonly List<int> TARGET_FRAMERATES = new List<int>
    {
        30,
        60,
        90,
        120,
        144,
        240,
        int.MaxValue
    };

    /// <summary>
    /// Localization keys for quality names; a key's index is also passed directly as the
    /// QualitySettings level, so the order must match the project's quality levels.
    /// </summary>
    static readonly List<string> QUALITY_SETTING_KEYS = new List<string>
    {
        "SETTINGS_QUALITY_OPTION_LOW",
        "SETTINGS_QUALITY_OPTION_MEDIUM",
        "SETTINGS_QUALITY_OPTION_HIGH"
    };

    public Toggle fullscreenToggle;
    public MSlider resolutionSlider;
    public MSlider fpsCapSlider;
    public MSlider qualitySlider;
    public MSlider languageSlider;
    public MSlider sfxVolumeSlider;
    public MSlider musicVolumeSlider;
    public MButton saveButton;
    public MButton resetButton;
    public MButton wishlistButton;
    public MButton saveAndQuitButton;
    public AudioSource musicSource;
    public GameObject restartDialog;
    public MButton restartNowButton;
    public MButton restartLaterButton;
    public TMP_Text versionText;

    /// <summary>
    /// Every registered setting, kept so OnDestroy can unregister them.
    /// </summary>
    private readonly List<ISetting> settings = new List<ISetting>();

    void Start()
    {
        restartDialog.SetActive(false);
        
        Resolution[] RESOLUTION_OPTIONS = Screen.resolutions;
        Locale selectedLocale = LocalizationSettings.SelectedLocale;
        ILocalesProvider availableLocales = LocalizationSettings.AvailableLocales;
        List<Locale> locales = availableLocales.Locales;
        // Falls back to "en" when no locale is selected; this value becomes the language setting's
        // default.
        string locale = selectedLocale != null ? selectedLocale.Identifier.Code : "en";

        languageSlider.slider.minValue = 0;
        languageSlider.slider.maxValue = locales.Count - 1;
        languageSlider.slider.wholeNumbers = true;
        // Dragging only refreshes the label and knob; the locale itself changes through the
        // setting bound to onValueChangedAndMouseUp.
        languageSlider.slider.onValueChanged.AddListener(value => SetupLanguageSlider(Converter(value)));

        settings.Add(new Setting<string, float>
        {
            key = "locale_str",
            defaultValue = locale,
            onChangedOrLoaded = value =>
            {
                // Assigning SelectedLocale raises SelectedLocaleChanged, which makes every
                // registered Setting run Load again.
                LocalizationSettings.SelectedLocale = GetLocaleFromCode(value);
                SetupLanguageSlider(value);
            },
            converter = Converter,
            eventToListenTo = languageSlider.onValueChangedAndMouseUp
        }.Register());

        settings.Add(new Setting<bool, bool>
        {
            key = "fullscreen",
            defaultValue = true,
            onChangedOrLoaded = value =>
            {
                // true selects borderless FullScreenWindow, false selects Windowed.
                Screen.fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
                fullscreenToggle.isOn = value;
            },
            eventToListenTo = fullscreenToggle.onValueChanged
        }.Register());

        settings.Add(new Setting<float, float>()
        {
            key = "sfx_vol",
            defaultValue = 0.5f,
            onChangedOrLoaded = value =>
            {
                // Maps the 0–1 slider to decibels: 1 gives 0 dB, 0 gives -80 dB, and 0.5 gives 80
                // × 0.8467 - 80 ≈ -12.3 dB.
                float sfxVolumeDB = 80 * Mathf.Pow(value, 0.24f) - 80;
                AudioManager.SetVolume("SFX_Volume", sfxVolumeDB);
                int percentInt = Mathf.RoundToInt(value * 100f);
                sfxVolumeSlider.label.text = LocalizationHelper.GetLocalizedString("SETTINGS_SFX_VOLUME_LABEL", new { percent = percentInt });
                // Setting the slider raises onValueChanged, which re-enters this callback with the
                // same value; assigning an unchanged value raises nothing, so it stops there.
                sfxVolumeSlider.slider.value = value;
            },
            eventToListenTo = sfxVolumeSlider.slider.onValueChanged,
        }.Register());
        
        settings.Add(new Setting<float, float>()
        {
            key = "music_vol",
            defaultValue = 0.5f,
            onChangedOrLoaded = value =>
            {
                float musicVolumeDB = 80 * Mathf.Pow(value, 0.24f) - 80;
                // Same curve as the SFX volume, applied to Music_Volume.
                AudioManager.SetVolume("Music_Volume", musicVolumeDB);
                int percentInt = Mathf.RoundToInt(value * 100f);
                musicVolumeSlider.label.text = LocalizationHelper.GetLocalizedString("SETTINGS_MUSIC_VOLUME_LABEL", new { percent = percentInt });
                musicVolumeSlider.slider.value = value;
            },
            eventToListenTo = musicVolumeSlider.slider.onValueChanged,
        }.Register());
        
        // Slider positions are indices into Screen.resolutions as read at the start of Start.
        resolutionSlider.slider.maxValue = RESOLUTION_OPTIONS.Length-1;
        resolutionSlider.slider.minValue = 0;
        resolutionSlider.slider.wholeNumbers = true;
        Debug.Log("Supported resolutions: " + String.Join(",",RESOLUTION_OPTIONS));

        // Updates the label and knob for an index and returns that resolution; used both while
        // dragging and when the setting applies a value.
        Resolution SetupResolutionSlider(float value)
        {
            var resolutionOption = RESOLUTION_OPTIONS[Mathf.FloorToInt(value)];
            resolutionSlider.label.text = LocalizationHelper.GetLocalizedString("SETTINGS_RESOLUTION_LABEL", new { width = resolutionOption.width, height = resolutionOption.height });
            resolutionSlider.slider.value = value;
            return resolutionOption;
        }
        
        // Defaults to the last listed resolution.
        settings.Add(new Setting<float, float>
        {
            key = "resolution",
            defaultValue = RESOLUTION_OPTIONS.Length - 1,
            onChangedOrLoaded = value =>
            {
                Resolution resolutionOption = SetupResolutionSlider(value);
                
                // Reuses the current fullscreen mode, which the fullscreen setting registered
                // earlier has already applied, so changing resolution keeps it.
                Screen.SetResolution(resolutionOption.width, resolutionOption.height, Screen.fullScreenMode);
            },
            eventToListenTo = resolutionSlider.onValueChangedAndMouseUp
        }.Register());
        
        resolutionSlider.slider.onValueChanged.AddListener(value => SetupResolutionSlider(value));
        
        fpsCapSlider.slider.maxValue = TARGET_FRAMERATES.Count-1;
        fpsCapSlider.slider.minValue = 0;
        fpsCapSlider.slider.wholeNumbers = true;

        // Highest refresh rate among all supported resolutions.
        double highestFps = RESOLUTION_OPTIONS.Select(x => x.refreshRateRatio.value).Max();

        // Picks the target closest to that rate; OrderBy is stable, so ties go to the lower index:
        // 144 Hz gives index 4, 59.94 Hz gives index 1 (60), and 75 Hz ties 60 and 90 and picks
        // 60.
        int defaultFpsIndex = TARGET_FRAMERATES.Select((val, idx) => (val: val, idx: idx)).OrderBy(x => Math.Abs(x.val - highestFps)).First().idx;
        
        settings.Add(new Setting<float, float>
        {
            key = "fps_cap_2",
            defaultValue = defaultFpsIndex,
            onChangedOrLoaded = value =>
            {
                // FloorToInt on the whole-number slider turns 6.0 into index 6, the int.MaxValue
                // entry.
                int targetFrameRate = TARGET_FRAMERATES[Mathf.FloorToInt(value)];
                Application.targetFrameRate = targetFrameRate;
                
                string valueString = targetFrameRate == int.MaxValue ? LocalizationHelper.GetLocalizedString("SETTINGS_FPS_CAP_UNLIMITED") : targetFrameRate.ToString();
                
                fpsCapSlider.label.text = LocalizationHelper.GetLocalizedString("SETTINGS_FPS_CAP_LABEL", new { value = valueString });
                fpsCapSlider.slider.value = value;
            },
            eventToListenTo = fpsCapSlider.slider.onValueChanged
        }.Register());
        
        qualitySlider.slider.maxValue = QUALITY_SETTING_KEYS.Count-1;
        qualitySlider.slider.minValue = 0;
        qualitySlider.slider.wholeNumbers = true;
        settings.Add(new Setting<float, float>
        {
            key = "quality",
            defaultValue = QUALITY_SETTING_KEYS.Count - 1,
            onChangedOrLoaded = value =>
            {
                // The cast truncates; the same integer indexes both QualitySettings and
                // QUALITY_SETTING_KEYS.
                int qualityLevel = (int)value;
                
                QualitySettings.SetQualityLevel(qualityLevel);

                string localizedName = LocalizationHelper.GetLocalizedString(QUALITY_SETTING_KEYS[qualityLevel]);
                qualitySlider.label.text = LocalizationHelper.GetLocalizedString("SETTINGS_QUALITY_LABEL", new { value = localizedName });
                qualitySlider.slider.value = value;
            },
            eventToListenTo = qualitySlider.slider.onValueChanged
        }.Register());
        
        saveButton.onClick.RemoveAllListeners();
        // The button stays disabled while the saved label shows, so clicks during the delay are
        // ignored and the label resets only once.
        saveButton.onClick.AddListener(async () =>
        {
            saveButton.interactable = false;
            GlobalDataStore.Save(true);
            this.saveButton.SetText(LocalizationHelper.GetLocalizedString("SETTINGS_SAVE_BUTTON_SAVED"));
            await GameTimeManager.Delay(1, true);
            this.saveButton.SetText(LocalizationHelper.GetLocalizedString("SETTINGS_SAVE_BUTTON_DEFAULT"));
            saveButton.interactable = true;
        });

        // Shared by the reset handler across clicks: a first click starts a delayed reset, and a
        // second click during the wait cancels it.
        System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
        bool isCancelling = false;
        
        resetButton.onClick.RemoveAllListeners();
        resetButton.onClick.AddListener(async () =>
        {
            if (isCancelling)
            {
                // Only marks the cancel; the pending handler sees it after its delay and returns
                // without resetting.
                cts.Cancel();
                
                this.resetButton.SetText(LocalizationHelper.GetLocalizedString("SETTINGS_RESET_BUTTON_CANCELED"));
                    
                return;
            }
            
            this.resetButton.SetText(LocalizationHelper.GetLocalizedString("SETTINGS_RESET_BUTTON_RESETTING"));
            isCancelling = true;
            // A fresh source for each attempt, so a cancel from an earlier attempt can't stop this
            // one.
            cts = new System.Threading.CancellationTokenSource();
            await GameTimeManager.Delay(3, true);
            isCancelling = false;
            
            // Restored whether or not the reset was cancelled, replacing the canceled text.
            this.resetButton.SetText(LocalizationHelper.GetLocalizedString("SETTINGS_RESET_BUTTON_DEFAULT"));
            if (cts.Token.IsCancellationRequested)
            {
                return;
            }
            
            // Left disabled after ResetAll, so reset can't be requested twice.
            resetButton.interactable = false;
            GlobalDataStore.ResetAll();
        });
            
        
        wishlistButton.gameObject.SetActive(false);
        
        // Save-and-quit is shown only in the Windows player.
        saveAndQuitButton.gameObject.SetActive(Application.platform == RuntimePlatform.WindowsPlayer);
        saveAndQuitButton.onClick.RemoveAllListeners();
        saveAndQuitButton.onClick.AddListener(() =>
        {
            AutoSaveManager.instance.AutoSave();
            Application.Quit();
            saveAndQuitButton.interactable = false;
            saveAndQuitButton.SetText(LocalizationHelper.GetLocalizedString("SETTINGS_SAVE_AND_QUIT_BUTTON_QUITTING"));
        });
        
        versionText.text = Application.version;
        
        // Hides the panel after wiring; every setting above was registered while it was still
        // active.
        gameObject.SetActive(false);

        // Returns the first available locale whose code matches.
        Locale GetLocaleFromCode(string code) => locales.Where(x => x.Identifier.Code == code).First();

        // Turns a slider value into a locale code by truncating it to an index into locales, e.g.
        // 2.0 selects locales[2].
        string Converter(float sliderValue)
        {
            int index = (int)(sliderValue);
            return locales[index].Identifier.Code;
        }

        Locale SetupLanguageSlider(String code)
        {
            var targetLocale = GetLocaleFromCode(code);
            languageSlider.label.text = LocalizationHelper.GetLocalizedString("SETTINGS_LANGUAGE_LABEL", new { value = GetLocaleDisplayName(targetLocale) });
            languageSlider.slider.value =  locales.FindIndex(x => x.Identifier.Code == code);
            return targetLocale;
        }
    }

    /// <summary>
    /// Prefers LocaleName, then the identifier code, then the asset name; a null locale gives an
    /// empty string.
    /// </summary>
    static string GetLocaleDisplayName(Locale locale)
    {
        if (locale == null)
        {
            return string.Empty;
        }

        if (!string.IsNullOrEmpty(locale.LocaleName))
        {
            return locale.LocaleName;
        }

        var code = locale.Identifier.Code;
        if (!string.IsNullOrEmpty(code))
        {
            return code;
        }

        return locale.name;
    }

    /// <summary>
    /// Unregisters so the settings' event and SelectedLocaleChanged hooks don't outlive this panel.
    /// </summary>
    void OnDestroy()
    {
        foreach (var setting in settings)
        {
            setting.Unregister();
        }
    }
}
