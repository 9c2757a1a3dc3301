/*
 * A level set: its level names in order and the mastery stars it needs.
 */
using System.Collections.Generic;

public interface ILevelConfigSet {
    List<string> Levels { get; }
    int MasteryStarsNeeded { get; }
}
