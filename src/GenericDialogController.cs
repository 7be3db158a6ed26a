/*
 * A single shared dialog that other code opens through the static Show with a GenericDialogConfig.
 * Awake registers the first controller as the shared instance and hides it, while later copies
 * disable themselves. Each Show rewrites the title, body and button listeners, so only the latest
 * config's callbacks stay wired. Show only logs a warning until an instance has run Awake.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shared dialog that allows other systems to request arbitrary
/// messaging. Configure buttons/content per call.
/// </summary>
public class GenericDialogController : MonoBehaviour
{
    private static GenericDialogController instance;

    public GameObject root;
    public TMP_Text titleText;
    public TMP_Text bodyText;
    public MButton primaryButton;
    public MButton secondaryButton;
    public MButton closeButton;

    private void Awake()
    {
        // A second controller is disabled rather than destroyed, so the first registered instance
        // keeps serving Show.
        if (instance != null && instance != this)
        {
            Debug.LogWarning("Multiple GenericDialogController instances detected. Disabling duplicate.");
            enabled = false;
            return;
        }

        instance = this;
        // The dialog starts hidden until the first Show.
        HideInternal();
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the static field, so destroying a disabled duplicate
        // leaves the live one reachable.
        if (instance == this)
        {
            instance = null;
        }
    }

    public static void Show(GenericDialogConfig config)
    {
        if (config == null)
        {
            Debug.LogWarning("GenericDialogController.Show called with null config.");
            return;
        }

        if (instance == null)
        {
            Debug.LogWarning("GenericDialogController.Show called before an instance was initialized.");
            return;
        }

        instance.ShowInternal(config);
    }

    private void ShowInternal(GenericDialogConfig config)
    {
        if (titleText != null)
        {
            // A null title becomes empty text, which also clears the text left by the previous
            // call.
            titleText.text = config.title ?? string.Empty;
        }

        if (bodyText != null)
        {
            bodyText.text = config.body ?? string.Empty;
        }

        ConfigurePrimaryButton(config);
        ConfigureSecondaryButton(config);
        ConfigureCloseButton(config);

        GetRoot().SetActive(true);
    }

    private void ConfigurePrimaryButton(GenericDialogConfig config)
    {
        if (primaryButton == null)
        {
            return;
        }

        bool enabled = config.enablePrimaryButton;
        primaryButton.gameObject.SetActive(enabled);
        // Old listeners are removed even when the button is disabled, so a callback from an
        // earlier config cannot fire later.
        primaryButton.onClick.RemoveAllListeners();

        if (!enabled)
        {
            return;
        }

        primaryButton.onClick.AddListener(() =>
        {
            // Hidden before the callback runs, so a Show made inside it stays shown.
            HideInternal();
            config.onPrimaryButtonPressed?.Invoke();
        });
    }

    private void ConfigureSecondaryButton(GenericDialogConfig config)
    {
        if (secondaryButton == null)
        {
            return;
        }

        bool enabled = config.enableSecondaryButton;
        secondaryButton.gameObject.SetActive(enabled);
        secondaryButton.onClick.RemoveAllListeners();

        if (!enabled)
        {
            return;
        }

        // This uses the same order as the primary button: hide first, then run the optional
        // callback.
        secondaryButton.onClick.AddListener(() =>
        {
            HideInternal();
            config.onSecondaryButtonPressed?.Invoke();
        });
    }

    private void ConfigureCloseButton(GenericDialogConfig config)
    {
        if (closeButton == null)
        {
            return;
        }

        bool enabled = config.enableCloseButton;
        closeButton.gameObject.SetActive(enabled);
        closeButton.onClick.RemoveAllListeners();

        if (!enabled)
        {
            return;
        }

        // The close button only hides the dialog and runs no config callback.
        closeButton.onClick.AddListener(() => HideInternal());
    }

    private void HideInternal()
    {
        GetRoot().SetActive(false);
    }

    private GameObject GetRoot()
    {
        // Without an assigned root, hiding deactivates the controller's own GameObject.
        return root != null ? root : gameObject;
    }
}
