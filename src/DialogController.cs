/*
 * Plays a dialog list one step at a time: each step's text is typed out letter by letter, then the
 * code waits for a button press before moving on. Button clicks complete a TaskCompletionSource
 * that the async loop awaits, with primary completing it as true and secondary as false. Main
 * music stops and this object is activated for the whole list. Once the list ends, the key is
 * added to seenDialogs, OnDialogSeen fires, and the music resumes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

[System.Serializable]
public class DialogCharacterData
{
    public CharacterDialogCharacter character;
    public GameObject characterObj;
}

public class DialogController : MonoBehaviour
{
    public MButton primaryButton;
    public MButton secondaryButton;
    public TMPro.TMP_Text dialogText;

    public delegate void DialogSeenListener(CharacterDialogKey dialogKey);
    public event DialogSeenListener OnDialogSeen;

    public AudioSource mainMusicSource;

    public List<DialogCharacterData> characterData = new List<DialogCharacterData>();

    /// <summary>
    /// Replaced with a new instance for each step, and completed by whichever button is clicked.
    /// </summary>
    private TaskCompletionSource<bool> taskCompletionSource;

    private void Awake()
    {
        primaryButton.onClick.RemoveAllListeners();
        primaryButton.onClick.AddListener((() =>
        {
            // TrySetResult ignores later clicks once a step is already answered, so clicking again
            // does not throw.
            taskCompletionSource?.TrySetResult(true);
        }));

        secondaryButton.onClick.RemoveAllListeners();
        secondaryButton.onClick.AddListener((() =>
        {
            taskCompletionSource?.TrySetResult(false);
        }));
    }

    public void MaybeShowDialog(CharacterDialogKey dialogKey, bool forceShow = false)
    {
        // The indexer throws KeyNotFoundException for a key missing from CharacterDialogs.DIALOGS.
        CharacterDialogList charDialogs = CharacterDialogs.DIALOGS[dialogKey];
        MaybeShowDialog(charDialogs, forceShow);
    }

    private async void MaybeShowDialog(CharacterDialogList dialog, bool forceShow = false)
    {
        if (!forceShow)
        {
            // Without forceShow, a key already seen, or a dialog already on screen, skips the
            // call, which lets DialogManager call this every frame. forceShow skips both checks.
            if (GlobalDataStore.ds.seenDialogs.Contains(dialog.dialogKey) || gameObject.activeInHierarchy)
            {
                return;
            }
        }

        mainMusicSource.Stop();

        gameObject.SetActive(true);

        foreach (var charDialog in dialog.dialogs)
        {
            await ShowDialog(charDialog);


            // Created after ShowDialog returns. ShowDialog hides the buttons while typing and
            // shows them only as its last step, so no click can land before this source exists.
            taskCompletionSource = new TaskCompletionSource<bool>();
            if (await taskCompletionSource.Task)
            {
                charDialog.onPrimaryResponse?.Invoke();
            }
            else
            {
                charDialog.onSecondaryResponse?.Invoke();
            }
        }

        gameObject.SetActive(false);

        // Recorded only after every step is answered, so a list interrupted partway is not marked
        // seen.
        GlobalDataStore.ds.seenDialogs.Add(dialog.dialogKey);
        OnDialogSeen?.Invoke(dialog.dialogKey);

        mainMusicSource.Play();
    }

    private async Awaitable ShowDialog(CharacterDialog dialog)
    {
        primaryButton.gameObject.SetActive(false);
        secondaryButton.gameObject.SetActive(false);

        foreach (var data in characterData)
        {
            data.characterObj.SetActive(dialog.character == data.character);
        }

        dialogText.text = dialog.text();
        dialogText.maxVisibleCharacters = 0;

        // Waits one frame so TextMeshPro can fill textInfo; if characterCount is still zero, the
        // string length is used instead.
        await Awaitable.NextFrameAsync();

        int charCount = dialogText.textInfo.characterCount == 0 ? dialogText.text.Length : dialogText.textInfo.characterCount;

        // Do ye olde text typingse
        for (int i = 1; i <= charCount; i++)
        {
            dialogText.maxVisibleCharacters = i;
            AudioManager.PlaySound(new AudioConfig
            {
                audioClip = AudioManager.instance.audioClips.dialogTextLetterSound,
                twoD = true,
            }, transform);

            float timeAtText = Time.unscaledTime;
            bool pressed = Input.GetMouseButtonDown(0);

            // Each letter waits 0.05 s of unscaled time, so paused game time does not slow the
            // typing; a 40-character line takes about 2 s. A left click breaks out and reveals the
            // whole line at once.
            while (Time.unscaledTime - timeAtText < 0.05f && !pressed)
            {
                await Awaitable.NextFrameAsync();

                pressed = Input.GetMouseButtonDown(0);
            }

            if (pressed)
            {
                break;
            }
        }

        dialogText.maxVisibleCharacters = charCount;
        primaryButton.SetText(dialog.primaryResponse?.GetLocalizedString());
        primaryButton.gameObject.SetActive(true);
        secondaryButton.SetText(dialog.secondaryResponse?.GetLocalizedString());
        // The secondary button appears only for steps that define a secondary response.
        secondaryButton.gameObject.SetActive(dialog.secondaryResponse != null);
    }
}
