/*
 * Checks enemy waves, AI states, sight, box hits, player damage and crawl zones in the Test1
 * scene. Each test calls Game.Load, which resets the statics it covers and loads the scene, then
 * moves the player and enemies to fixed scene coordinates and advances time with wait commands
 * before asserting. Zombie clones the first prefab that EnemySpawner holds in its private
 * enemyPrefs field, so each test fights the enemy a wave spawns, and Hit throws a box at an enemy
 * and steps frames until its health changes.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests
{
    static Transform Player => Game.Find("Player").transform;
    static AiStateId State(GameObject enemy) => enemy.GetComponent<AiAgent>().stateMachine.currentState;

    // A zombie from the spawner's prefabs, placed as a wave would place it.
    static GameObject Zombie(float x, float z, float yaw)
    {
        // Reads the private instance field by reflection; if the field is renamed, GetField
        // returns null and this line throws.
        var prefabs = (GameObject[])typeof(EnemySpawner).GetField("enemyPrefs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.Get<EnemySpawner>());
        var enemy = Object.Instantiate(prefabs[0], new Vector3(x, 0, z), Quaternion.Euler(0, yaw, 0));
        // Lets the clone run for a short while before callers read its AI state or components.
        Game.Do("wait 0.05");
        return enemy;
    }

    // Throws the box at the enemy and runs frames until the hit lands.
    static void Hit(GameObject box, GameObject enemy)
    {
        var health = enemy.GetComponent<AiHealth>();
        float before = health.currentHealth;
        // The box starts 1.5 m short of the enemy on z and 1 m up, so at 10 m/s along z it reaches
        // the enemy in about 0.15 s.
        box.transform.position = enemy.transform.position + new Vector3(0, 1, -1.5f);
        box.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        // Steps at most 20 frames of 0.016 s, about 0.32 s, and stops at the first change in
        // health; a miss returns silently, leaving the caller's asserts to catch it.
        for (int i = 0; i < 20 && health.currentHealth == before; i++) Game.Do("wait 0.016");
    }

    [Fact]
    public void Waves_spawn_the_difficultys_enemies_and_count_up()
    {
        Game.Load("Test1");
        Player.position = new Vector3(0, 1, -18);
        var box = Game.Find("box");
        // Drops the start box over its own section to start the game: the last character of
        // sectionNum minus '1' is the zero-based section, so a '3' gives x = -9 + 6 * 2 = 3.
        box.transform.position = new Vector3(-9 + 6 * (box.GetComponent<BoxProperties>().sectionNum[^1] - '1'), 2.5f, -6);
        Game.Do("wait 11");
        // With hard mode off after Game.Load, the first wave holds three enemies; the difficulty
        // test shows six in hard mode.
        Assert.Equal(3, Object.FindObjectsOfType<AiAgent>().Length);
        Assert.Equal(1, EnemySpawner.waveCount);
        Game.Do("wait 50");
        Assert.Equal(2, EnemySpawner.waveCount);
    }

    [Fact]
    public void Enemy_chases_on_sight_attacks_in_reach_and_searches_when_the_player_is_gone()
    {
        Game.Load("Test1");
        var enemy = Zombie(0, -6, 0);
        Assert.Equal(AiStateId.Idle, State(enemy));
        Game.Do("wait 0.5");
        // Idle at spawn, Chase within 0.5 s, then Attack after 1.5 s more.
        Assert.Equal(AiStateId.Chase, State(enemy));
        Game.Do("wait 1.5");
        Assert.Equal(AiStateId.Attack, State(enemy));
        // Out of reach but in sight it walks again.
        Player.position = enemy.transform.position + new Vector3(0, 1, 5);
        Game.Do("wait 0.5");
        Assert.Equal(AiStateId.Chase, State(enemy));
        // Covering more than 0.5 m in 0.5 s shows that the Chase state also moves the agent.
        var from = enemy.transform.position;
        Game.Do("wait 0.5");
        Assert.True(Vector3.Distance(from, enemy.transform.position) > 0.5f);
        // The same point the sensor test finds hidden from the zombie; losing sight turns Chase
        // into Search.
        Player.position = new Vector3(0, 1, 12);
        Game.Do("wait 0.5");
        Assert.Equal(AiStateId.Search, State(enemy));
    }

    [Fact]
    public void Sensor_sees_in_its_cone_but_not_behind_it_or_through_the_wall()
    {
        Game.Load("Test1");
        var sensor = Zombie(0, 4, 0).GetComponent<AiSensor>();
        Game.Do("wait 0.5");
        // The zombie at (0, 4) faces +z; it misses the player where the scene put them, then at
        // (0, 1, 12) straight ahead, and sees them at (6, 1, 10).
        Assert.False(sensor.canSeeThePlayer);
        Player.position = new Vector3(0, 1, 12);
        Game.Do("wait 0.5");
        Assert.False(sensor.canSeeThePlayer);
        Player.position = new Vector3(6, 1, 10);
        Game.Do("wait 0.5");
        Assert.True(sensor.canSeeThePlayer);
    }

    [Fact]
    public void Boxes_stun_and_bounce_then_kill_an_enemy_for_score_and_credits()
    {
        Game.Load("Test1");
        var enemy = Zombie(0, 5, 0);
        var box = Game.Find("box");
        int score = ScoreManager.score, credits = ScoreManager.currency;
        Hit(box, enemy);
        // One box hit leaves 20 health, stuns the enemy and leaves the box moving along +z faster
        // than 3 m/s.
        Assert.Equal(20, enemy.GetComponent<AiHealth>().currentHealth);
        Assert.Equal(AiStateId.Stunned, State(enemy));
        Assert.True(box.GetComponent<Rigidbody>().velocity.z > 3);
        // Two boxes that land in the same frame kill it once.
        var second = Object.Instantiate(box);
        second.transform.position = enemy.transform.position + new Vector3(1.5f, 1, 0);
        second.GetComponent<Rigidbody>().velocity = new Vector3(-10, 0, 0);
        Hit(box, enemy);
        // Unity's bool conversion of a destroyed object is false, so this asserts the enemy was
        // destroyed.
        Assert.False(enemy);
        Assert.InRange(ScoreManager.score - score, 100, 349);
        Assert.InRange(ScoreManager.currency - credits, 100, 349);
        Assert.Equal(1, PlayerLogic.killCount);
    }

    [Fact]
    public void Enemy_hits_lower_the_health_display_until_the_lose_screen()
    {
        Game.Load("Test1");
        var player = Game.Get<PlayerLogic>();
        Zombie(0, 3, 180);
        Game.Do("wait 2");
        // After 2 s of the zombie's attacks the player has 80 health and the bar's fill reads 0.8.
        Assert.Equal(80, player.curPlayerHp);
        Assert.Equal(0.8f, Game.Find("HealthBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        player.curPlayerHp = 20;
        // With health set to 20, the player moves for 1.4 s and waits 1 s under the zombie's
        // attacks; health ending at 0 brings the lose text and screen, stops time and clears
        // playerAlive.
        Game.Do("hold S 0.7", "hold W 0.7", "wait 1");
        Assert.Equal(0, player.curPlayerHp);
        Assert.Equal("x _ x", Game.Text("HealthText"));
        Assert.NotNull(Game.Find("LoseScreen"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(PlayerLogic.playerAlive);
    }

    [Fact]
    public void Crawl_zone_slows_an_enemy_and_the_stand_zone_restores_it()
    {
        Game.Load("Test1");
        var enemy = Zombie(-15, 0, 0);
        var animator = enemy.GetComponentInChildren<Animator>();
        // Spawned at (-15, 0) it is in the crawl zone, with IsCrawling set and speed 0.2; moved to
        // z = -4 it is in the stand zone, which clears the flag and restores speed 1.
        Assert.True(animator.GetBool("IsCrawling"));
        Assert.Equal(0.2f, enemy.GetComponent<NavMeshAgent>().speed, 3);
        enemy.transform.position = new Vector3(-15, 0, -4);
        Game.Do("wait 0.1");
        Assert.False(animator.GetBool("IsCrawling"));
        Assert.Equal(1, enemy.GetComponent<NavMeshAgent>().speed);
    }
}
