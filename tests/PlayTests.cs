/*
 * Plays level 1's scene through input lines and reads back positions, components and the log.
 * OpenLevel1 starts fresh, chooses level index 0 and waits one frame so the scene exists, then
 * keeps its particle pool in the static pool. Shoot takes particles straight from that pool and
 * sets their position and velocity by hand, bypassing the router.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The play scene on level 1, played through the start's input lines.
public class PlayTests
{
    static WifiParticlePool pool;

    static void OpenLevel1()
    {
        Fresh.Start();
        Fresh.Play("click LevelManager setCurLevel 0", "wait 0.02");
        pool = GameObject.Find("WifiPool").GetComponent<WifiParticlePool>();
    }

    static WiFiParticle Shoot(float x, float y, float vx, float vy)
    {
        var particle = pool.SpawnNew().GetComponent<WiFiParticle>();
        particle.SetInitialPos(new Vector3(x, y));
        particle.SetInitialVel(new Vector3(vx, vy));
        return particle;
    }

    /// <summary>
    /// Searches all of Engine.objects; used for Calculating and PauseDisplay, which the scene makes
    /// inactive.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.First(o => o.name == name);

    static int Active() => Engine.objects.Count(o => o.activeSelf && o.name == "WiFiParticle(Clone)");

    [Fact]
    public void RouterIsDroppedMovedAndRunForAScore()
    {
        OpenLevel1();
        Assert.Equal(new Vector3(1229, 360), GameObject.Find("Inventory").transform.position);
        Assert.Equal(new Vector3(1229, 676), GameObject.Find("routerIcon").transform.position);
        Assert.Equal(new Vector3(640, 695), Find("Calculating").transform.position);
        Assert.Equal(new Vector3(150, 680), GameObject.Find("TasksPanel").transform.position);
        Assert.Equal("Get the best coverage with your router!", GameObject.Find("TasksPanel").GetComponent<Text>().text);

        // Dropping the icon at 0, 0 places a router clone there, removes the icon and gives the
        // run button the router's spawn component.
        Fresh.Play("drag routerIcon 0 0", "wait 0.02");
        var router = GameObject.Find("Router(Clone)");
        var run = GameObject.Find("runButton").GetComponent<RunButton>();
        Assert.Same(router.GetComponent<spawn>(), run.spawnScript);
        Assert.Null(GameObject.Find("routerIcon"));
        Assert.Equal(Vector3.zero, router.transform.position);
        var circle = router.GetComponent<LineRenderer>();
        Assert.Equal(61, circle.positionCount);
        Assert.Equal(3.5f, circle.GetPosition(14).x, 4);
        Assert.Equal(3.5f, router.GetComponent<CircleCollider2D>().radius);

        // The press at 1, 1 lies inside the 3.5 radius and drags the router to -2, 1; the press at
        // -6, 0, about 4.1 away, leaves it in place.
        Fresh.Play("mouse 0 1 1", "mouse 0 -2 1", "up 0 -2 1", "mouse 0 -6 0", "up 0 -6 0");
        Assert.Equal(new Vector3(-2, 1), router.transform.position);

        // Every half second the dots cycle through two, three and one.
        Assert.Contains("Calculating: Calculating..", Fresh.Play("click runButton activate"));
        Assert.Contains("Calculating: Calculating...", Fresh.Play("wait 0.5"));
        Assert.Contains("Calculating: Calculating.", Fresh.Play("wait 0.5"));
        Assert.True(Active() >= 720);
        // While the run is going, the router cannot be dragged.
        Fresh.Play("mouse 0 -2 1", "mouse 0 3 3", "up 0 3 3");
        Assert.Equal(new Vector3(-2, 1), router.transform.position);

        // At 0.5 + 0.5 + 39 = 40 seconds after the click, which is the reset time, the run ends
        // and shows its score.
        string log = Fresh.Play("wait 39");
        var map = TileHouseScript.building.coverageMap;
        Assert.Equal(1440, map.roomIndex.Cast<char>().Count(r => r == (char)1));
        Assert.Contains("PauseDisplay: Score is " + map.GetCoverage(), log);
        Assert.InRange(map.GetCoverage(), 1f, 100f);
        Assert.False(GameObject.Find("runButton").GetComponent<RunButton>().running);
        Assert.False(Find("Calculating").activeSelf);

        Fresh.Play("mouse 0 -2 1", "mouse 0 3 3", "up 0 3 3");
        Assert.Equal(new Vector3(3, 3), router.transform.position);
        // The run leaves PauseDisplay on, so the first toggle hides it.
        Fresh.Play("click pauseButton togglePause");
        Assert.False(Find("PauseDisplay").activeSelf);
        Fresh.Play("click pauseButton togglePause");
        Assert.True(Find("PauseDisplay").activeSelf);
    }

    [Fact]
    public void ParticleTurnsBackAtReflectiveWallsAndSplitsAtRegularOnes()
    {
        OpenLevel1();
        var bounced = Shoot(0, 1, 0, 5);
        var split = Shoot(-6, 0, 5, 0);
        // A split halves strength, so this loop waits until the particle fired at the regular wall
        // drops to 0.6 or below.
        while (split.strength > 0.6f)
            Fresh.Play("wait 0.02");
        Assert.Equal(3, Active());
        var child = Engine.objects.Where(o => o.activeSelf && o.name == "WiFiParticle(Clone)")
                          .Select(o => o.GetComponent<WiFiParticle>()).Single(p => p != bounced && p != split);
        Assert.Equal(split.strength, child.strength);
        // The child leaves from the same point in the opposite direction; the parent keeps going
        // right.
        Assert.Equal(new Vector3(-5, 0, 0), child.MovementDirection);
        Assert.Equal(split.transform.position, child.transform.position);
        Assert.Equal(new Vector3(5, 0, 0), split.MovementDirection);

        // The child's first Start keeps the halved strength.
        Fresh.Play("wait 0.02");
        Assert.Equal(split.strength, child.strength, 4);
        Fresh.Play("wait 0.2");
        // The particle fired up at the reflective wall has turned back.
        Assert.Equal(new Vector3(0, -5, 0), bounced.MovementDirection);
        Assert.True(bounced.transform.position.y < 2f);
    }

    [Fact]
    public void ParticleFadesBackIntoThePoolThatHandsOutNoMoreThanItHolds()
    {
        OpenLevel1();
        var particle = Shoot(0, 0, 0, 0);
        Fresh.Play("wait 2.5");
        Assert.Equal(0.5f, particle.strength, 1);
        Assert.Equal(particle.strength, particle.GetComponent<SpriteRenderer>().color.a, 1);
        // Cell 60, 16 is world 0, 0, since (0 + 15) × 4 = 60 and (0 + 4) × 4 = 16; it keeps its
        // strongest value while the particle fades.
        Assert.True(TileHouseScript.building.coverageMap.map[60, 16] > 0.9f);
        Fresh.Play("wait 2.6");
        Assert.False(particle.gameObject.activeSelf);

        // The returned particle is handed out first; after that the pool gives null instead of
        // making more, so it hands out exactly numberPrespawn.
        Assert.Same(particle.gameObject, pool.SpawnNew());
        int handed = 1;
        while (pool.SpawnNew() != null)
            handed++;
        Assert.Equal(pool.numberPrespawn, handed);
    }

    [Fact]
    public void RouterPlacementFollowsItsTriggers()
    {
        OpenLevel1();
        Fresh.Play("drag routerIcon 0 0", "wait 0.02");
        var router = GameObject.Find("Router(Clone)").GetComponent<spawnRouter>();
        Assert.False(router.isValid());
        // Engine.Send calls the trigger handlers with a null collider; validity follows each enter
        // and exit.
        Engine.Send(router, "OnTriggerEnter2D", (Collider2D)null);
        Assert.True(router.isValid());
        Engine.Send(router, "OnTriggerExit2D", (Collider2D)null);
        Assert.False(router.isValid());
    }
}
