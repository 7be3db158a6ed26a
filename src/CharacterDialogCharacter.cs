/// <summary>
/// The two characters, Jester and Fairy, that dialog can belong to.
/// </summary>
public enum CharacterDialogCharacter
{
    Jester,
    Fairy,
}
