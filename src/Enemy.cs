/*
 * Target the player must click while overlapping it: GameManager checks IsCollider on each click,
 * and on a hit RandomSpawn moves it and reverses the player's spin.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private CircleCollider2D circleCollider;
    [SerializeField]
    private LayerMask enemy;

    public static Enemy EInstance { get; private set; }

    public bool isTrigger { get; set; }

    private void Start()
    {
        isTrigger = false;

        circleCollider = GetComponent<CircleCollider2D>();
    }

    private void Awake()
    {
        EInstance = this;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Moving the target after a hit can also end the overlap; isWin stays true for 0.2 seconds
        // after a hit, so that exit does not count as a loss.
        if (!GameManager.GMInstance.isWin) GameManager.GMInstance.LostLevel();
    }

    public bool IsCollider()
    {
        // A zero direction and zero distance make this an overlap test of the collider's circle
        // against the serialized layer mask.
        return Physics2D.CircleCast(circleCollider.bounds.center, circleCollider.radius, Vector2.zero, 0f, enemy);
    }

    public void RandomSpawn()
    {
        // When no hits are left, the level is won instead of the target respawning.
        if (GameManager.GMInstance.level <= 0)
        {
            GameManager.GMInstance.PassLevel();
            return;
        }

        int angle = Random.Range(-180, 181);

        float radius = 2.1f;

        float x = radius * Mathf.Cos(-angle);
        float y = radius * Mathf.Sin(-angle);

        Player.PInstance.rotateSpeed = Player.PInstance.rotateSpeed * (-1);

        transform.position = new Vector3(x, y, 0);
    }
}
