/*
 * Wanders an animal through alternating stay and move phases, stepped from outside by UpdateMove
 * with the frame's delta time, and sheds coins on request through DropCoin. The position field is
 * the authoritative location: Move writes it to the rigidbody, Stay reloads it from the transform,
 * and collisions reflect the shared direction. Line and LineStop head toward a point from
 * randomPosition, while Rotate and RotateSlow steer toward a FishPool target. DropCoin is
 * throttled by dropTimer and keeps CoinCount, the pool total and the coin light in step.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 动物类
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(CircleCollider2D))]
[RequireComponent(typeof(SkeletonAnimater))]
public class Animal : MonoBehaviour
{
    public GameObject coinLight;
    public Move_Type moveType;
    public float Range = 0.5f;
    public bool face = true;

    public float speed = 1f;
    public float rotateTime = 1f;
    public float interval = 3f;
    public float stay = 1f;

    public int Index;

    public Vector2 HightRange;

    /// <summary>
    /// Seconds left in the current move phase. It starts between 1 and 3, is reset to interval when
    /// a stay ends, and also scales the LineStop step.
    /// </summary>
    private float timer;
    private float stayTimer;

    [HideInInspector]
    public Vector2 position;
    private Vector2 direction;
    private Vector2 dirTarget;

    /// <summary>
    /// SmoothDamp velocity carried between calls while direction turns toward dirTarget.
    /// </summary>
    private Vector2 rotateSpeed;

    private Rigidbody2D rb;
    private SkeletonAnimater skeletonAnimater;


    private Move_States moveState;

    public int CoinCount;

    /// <summary>
    /// Cooldown for DropCoin, counted down only by UpdateMove and held at zero once expired.
    /// </summary>
    private float dropTimer;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        skeletonAnimater = GetComponent<SkeletonAnimater>();
        timer = Helper.RandomRange(1f, 3f);
        direction = transform.up;
        dirTarget = direction;
        position = transform.position;
        Move();
        skeletonAnimater.Play("animate_idle", true);
    }

    /// <summary>
    /// 更新移动
    /// </summary>
    /// <param name="_deltaTime">时间</param>
    public void UpdateMove(float _deltaTime)
    {
        dropTimer -= _deltaTime;

        if (dropTimer <= 0)
        {
            dropTimer = 0;
        }

        switch (moveState)
        {
            case Move_States.Stay:
                // Reload from the transform so that any displacement from physics while resting is
                // kept when moving resumes.
                position = transform.position;

                stayTimer -= _deltaTime;

                if (stayTimer <= 0)
                {
                    timer = interval;

                    if (moveType == Move_Type.Line || moveType == Move_Type.LineStop)
                    {
                        direction = (randomPosition() - position).normalized;
                    }
                    else if (moveType == Move_Type.Rotate)
                    {
                        dirTarget = FishPool.Instance.GetTarget(1);
                    }
                    else if (moveType == Move_Type.RotateSlow)
                    {
                        dirTarget = FishPool.Instance.GetTarget(0);
                    }

                    moveState = Move_States.Move;
                }
                break;
            case Move_States.Move:
                timer -= _deltaTime;

                if (timer <= 0)
                {
                    stayTimer = stay;
                    moveState = Move_States.Stay;
                }

                // Move still runs on the frame the phase ends, so the last step is taken before
                // resting.
                Move();
                break;
        }
    }

    void Move()
    {
        if (moveType == Move_Type.RotateSlow)
        {
            Vector2 dir = (dirTarget - position).normalized;
            direction = Vector2.SmoothDamp(direction, dir, ref rotateSpeed, rotateTime * Helper.RandomRange(0.5f, 30));
            position += direction * speed;
        }
        else if (moveType == Move_Type.Line)
        {
            position += (direction * speed);
        }
        else if (moveType == Move_Type.LineStop)
        {
            // The step shrinks with the remaining time, so the animal eases to a stop. With speed
            // 0.01 and interval 3, the first step is 0.03 and the last steps are near zero.
            position += (direction * speed * timer);
        }
        else if (moveType == Move_Type.Rotate)
        {
            Vector2 dir = (dirTarget - position).normalized;
            // Smoothing time and step size are re-rolled on each call. Direction is not
            // re-normalized after SmoothDamp, so it can be shorter than one while turning.
            direction = Vector2.SmoothDamp(direction, dir, ref rotateSpeed, rotateTime * Helper.RandomRange(0.2f, 20f));
            position += (direction * speed * Helper.RandomRange(0.2f, 1f));
        }

        rb.MovePosition(position);

        if (face)
        {
            float angle = Helper.AngleFromDirAnti(direction);
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Bounce off the first contact's normal. Rotate types are pulled back toward their target
        // by the next SmoothDamp.
        Vector2 normal = other.contacts[0].normal;
        direction = Vector2.Reflect(direction, normal);
    }

    public Vector2 randomPosition()
    {
        float x = Helper.RandomRange(-5.5f, 5.5f);
        float y = Helper.RandomRange(HightRange.x, HightRange.y);

        return new Vector2(x, y);
    }

    public void SetCoinCount(int _amount)
    {
        CoinCount = _amount;

        if (CoinCount > 0)
        {
            coinLight.SetActive(true);
        }
        else
        {
            coinLight.SetActive(false);
        }
    }

    /// <summary>
    /// 掉落金币
    /// </summary>
    public void DropCoin()
    {
        if (dropTimer > 0)
        {
            return;
        }

        if (CoinCount > 0)
        {
            FishPool.Instance.PlayCoin();

            // Never drop more coins than remain: a roll of 2 with CoinCount 1 drops one coin.
            int _roll = Helper.RandomRange(1, 3);
            int _count = _roll > CoinCount ? CoinCount : _roll;

            for (int i = 0; i < _count; i++)
            {
                //设置出现的金币位置
                GameObject _coinObject = ObjectPoolMgr.Instance.Alloc("CoinInPool",
                    new Vector3(position.x, position.y, 0),
                    Quaternion.identity);
                _coinObject.transform.parent = transform.parent;
                _coinObject.transform.localPosition = new Vector3(position.x, position.y, 0);

                // Each coin flies 2 units in a random direction, pauses, and rises one unit. After
                // about 1.3 seconds it is credited to FishPool at its local position and recycled.
                Vector2 randomDir = Helper.DirFromAngle(Helper.RandomRange(0, 360)) * 2;

                Sequence mySequence = DOTween.Sequence();
                mySequence.Append(_coinObject.transform.DOMove(_coinObject.transform.position + new Vector3(
                    randomDir.x, randomDir.y, 0), 0.4f).SetEase(Ease.OutCubic));
                mySequence.AppendInterval(0.4f);
                mySequence.Append(_coinObject.transform.DOBlendableLocalMoveBy(Vector3.up, 0.5f).SetEase(Ease.InOutCirc));

                mySequence.OnComplete(() => {
                    FishPool.Instance.AddCoin(_coinObject.transform.localPosition);
                    ObjectPoolMgr.Instance.Recycle(_coinObject);
                });
            }

            CoinCount -= _count;
            // The pool-wide total drops along with the animal's own count, and the touch tip hides
            // once that total reaches zero.
            SaveData.PoolCoinAmount -= _count;

            if (SaveData.PoolCoinAmount <= 0)
            {
                FishUI.Instance.ShowTouchTips(false);
            }

            if (CoinCount > 0)
            {
                coinLight.SetActive(true);
            }
            else
            {
                coinLight.SetActive(false);
            }
        }

        // This is set even when no coin was left, so drops are spaced at least 0.2 seconds of
        // update time apart.
        dropTimer = 0.2f;
    }
}
