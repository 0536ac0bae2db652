/*
 * The playable maps, numbered as ScoreManager's map index.
 */
public enum Maps
{
    Tutorial = 1,
    Level1 = 2
}
