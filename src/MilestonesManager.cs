/*
 * Records outside the regular save whether the Jester has ever been defeated. The existence of the
 * marker file is the whole record. The answer is cached after the first check and set when
 * recording.
 */
using System.IO;

public static class MilestonesManager
{
    private static readonly string MilestonesFileLocation = "./saves/milestones.save";

    private static bool defeatJesterHandled = false;
    private static bool? hasDefeatedJesterCached = null;

    public static void MaybeHandleJesterDefeated()
    {
        // The check and write run at most once per process, whatever happens later.
        if (defeatJesterHandled) return;
        defeatJesterHandled = true;

        if (HasPreviouslyDefeatedJester()) return;

        RecordPreviouslyDefeatedJester();
    }

    public static bool HasPreviouslyDefeatedJester()
    {
        if (hasDefeatedJesterCached != null)
        {
            return (bool)hasDefeatedJesterCached;
        }

        // Looked up only once; after that, only RecordPreviouslyDefeatedJester changes the cached
        // answer.
        bool hasDefeatedJester = File.Exists(MilestonesFileLocation);
        hasDefeatedJesterCached = hasDefeatedJester;
        return hasDefeatedJester;
    }

    private static void RecordPreviouslyDefeatedJester()
    {
        Directory.CreateDirectory("./saves/");
        File.WriteAllText(MilestonesFileLocation, "Jester = true");
        hasDefeatedJesterCached = true;
    }
}
