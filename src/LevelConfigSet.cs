/*
 * Settable holder for a level string list and the mastery stars needed.
 */
using System.Collections.Generic;

public class LevelConfigSet : ILevelConfigSet
{
    public List<string> Levels { get; set; }
    public int MasteryStarsNeeded { get; set; }
}
