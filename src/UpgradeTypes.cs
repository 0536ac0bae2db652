/*
 * The player stats a shop entry can upgrade.
 */
public enum UpgradeTypes
{
    Speed,
    Strength,
    Health
}
