/*
 * Groups shared enums for device platform, game mode, ad provider and skill category.
 */
using UnityEngine;

public class GlobalDefine
{
    public enum Device { PC, Android, iOS };
    public enum GameMode { NONE, TRAINING, MEASURE, MATCH_ATTACK, MATCH_DEFENCE };
    public enum ADBrand { CAHRTBOOST, ADCOLONY, ADMOB };
    public enum Category { MEMORY, OBSERVATION, CALCULATION, CONSENTRATION};
}
