/*
 * Keeps an off-screen indicator for one enemy: Init takes a mark from EnemyMarkPool, sizes it for
 * a boss or a normal unit and starts a repeating GetMarkPos call. Each call moves the enemy's
 * position into the camera's local space and hides the mark while the enemy is inside the 720 by
 * 1280 view. Otherwise it picks one of eight 45-degree sectors from angle_360 and clamps the mark
 * to that screen edge or corner. SetData then places the mark and sets its arrow, and Recycle
 * stops the repeating call and returns the mark.
 */
using UnityEngine;

public class EnemyMarkMove : MonoBehaviour
{
    private int Id;

    /// <summary>
    /// View size in camera-local units; every clamp below is measured from the camera centre, so
    /// the edges sit at plus or minus halfWidth and halfHeight.
    /// </summary>
    private const float width = 720.0f;
    private const float halfWidth = 360.0f;
    private const float height = 1280.0f;
    private const float halfHeight = 640.0f;
    
    private Vector3 markPos = Vector3.zero;
    private Transform camera;
    private float angle;
    private EnemyMarkPool.Direction dir;
    private Transform EnemyMarkTran;
    private EnemyMark EnemyMarkScript;

    /// <summary>
    /// Mark insets that Init overwrites for bosses: xMarkWidth and yMarkWidth keep the mark inside
    /// the side and top edges, and BarHeight and UpHeight lower the highest spot the mark may take.
    /// </summary>
    private float markWidth = 60.0f;
    private float xMarkWidth = 45.0f;
    private float yMarkWidth = 70.0f;
    private float BarHeight = 165.0f;
    private float UpHeight = 135.0f;
    /// <summary>
    /// Set once in Init as half the view size minus markWidth; for a normal unit that is 360 - 60 =
    /// 300 and 640 - 60 = 580.
    /// </summary>
    private float subWidth;
    private float subHeight;

    /// <summary>
    /// R sets the lowest spot on the side edges and is the radius used by GetCirclePos; r limits
    /// how far the bottom mark may slide toward either side.
    /// </summary>
    private float R = 250.0f;
    private float r = 185.0f;

    public void Init(int Id)
    {
        this.Id = Id;

        // Looked up by name on every Init; GetMarkPos reads it, so Init must run before the first
        // repeated call.
        camera = GameObject.Find("tk2dCamera").transform;

        EnemyMarkTran = EnemyMarkPool.Instance.GetEnemyMark();
        EnemyMarkTran.position = EnemyMarkPool.Instance.Init_Pos;
        EnemyMarkTran.gameObject.SetActive(true);

        EnemyMarkScript = EnemyMarkTran.GetComponent<EnemyMark>();

        EnemyMarkTran.localScale = new Vector3(1, 1, 1);
        EnemyMarkScript.SetSprite(AttackerData.Instance.GetEnemyMarkName(Id));

        // Both branches assign every size, so a second Init on the same component does not keep
        // the sizes of the other kind of unit.
        if (IDTool.IsEnemyBoss(Id))
        {
            markWidth = 70;

            R = 260.0f;

            xMarkWidth = 53.0f;
            yMarkWidth = 78.0f;

            EnemyMarkScript.SetShapeSprite(true);
        }
        else
        {
            markWidth = 60;

            R = 250.0f;

            xMarkWidth = 45.0f;
            yMarkWidth = 70.0f;

            EnemyMarkScript.SetShapeSprite(false);
        }

        subWidth = halfWidth - markWidth;
        subHeight = halfHeight - markWidth;

        // The first placement runs after 2 seconds and then every 0.1 seconds, until Recycle
        // cancels it by the same method name.
        InvokeRepeating("GetMarkPos", 2, 0.1f);
    }

    private void SetData()
    {
        // markPos is worked out even while marks are hidden and only the placement is switched, so
        // the mark is at the edge again as soon as GetShow returns true.
        if (EnemyMarkPool.Instance.GetShow())
        {
            EnemyMarkTran.position = markPos;
        }
        else
        {
            EnemyMarkTran.position = EnemyMarkPool.Instance.Init_Pos;
        }
        // dir is used as an index into the pool's EnemyMarkDirection array, so the Direction enum
        // order has to match that array.
        EnemyMarkScript.SetDirection(EnemyMarkPool.Instance.EnemyMarkDirection[(int)dir]);
    }

    public void Recycle()
    {
        // Cancelled before the mark goes back to the pool, or later ticks would keep moving and
        // reactivating the returned mark.
        CancelInvoke("GetMarkPos");
        EnemyMarkPool.Instance.Recycle(EnemyMarkTran.gameObject);
    }

    private void GetMarkPos()
    {
        // Enemy position in camera-local coordinates, with z dropped so the angle and the ratios
        // below use only x and y.
        Vector3 temp = camera.InverseTransformPoint(transform.position);
        float tempX = temp.x;
        float tempY = temp.y;
        temp = new Vector3(tempX, tempY, 0);
        // Inside the view no mark is needed; the mark object is toggled only when its state
        // changes.
        if (tempX >= -halfWidth && tempX <= halfWidth && tempY >= -halfHeight && tempY <= halfHeight)
        {
            if (EnemyMarkTran.gameObject.activeSelf)
            {
                EnemyMarkTran.gameObject.SetActive(false);
            }
            return;
        }
        if (!EnemyMarkTran.gameObject.activeSelf)
        {
            EnemyMarkTran.gameObject.SetActive(true);
        }
        // Angle from straight down, growing through the right side: right gives 90, up 180, left
        // 270, and straight down comes out as 360.
        angle = angle_360(new Vector3(0, -1, 0), temp);
        // Each sector spans 45 degrees around its direction; Down wraps across 360 and 0.
        if (angle > 337.5 || angle <= 22.5)
        {
            dir = EnemyMarkPool.Direction.Down;

            // x is held r away from either side, so for a normal unit it stays within -175 to 175
            // on the line y = -580.
            if (tempX < r - halfWidth || tempX > halfWidth - r)
            {
                if (tempX < r - halfWidth)
                {
                    markPos = new Vector3(r - halfWidth, -subHeight, 0);
                }
                else
                {
                    markPos = new Vector3(halfWidth - r, -subHeight, 0);
                }
            }
            else
            {
                markPos = new Vector3(tempX, -subHeight, 0);
            }

        }
        else if (angle > 22.5 && angle <= 67.5)
        {
            dir = EnemyMarkPool.Direction.RightDown;

            float tx, ty;

            // Where the ray from the centre toward the enemy meets the right edge x = 360; an
            // enemy at (500, -600) gives 360 * -600 / 500 = -432.
            ty = CalculateY(temp, halfWidth);
            // At or above R - halfHeight (-390 for a normal unit) the mark sits on the right side
            // at x = 315; below it, as with -432, the point comes from the corner arc instead.
            if (ty >= R - halfHeight)
            {
                tx = halfWidth - xMarkWidth;
                markPos = new Vector3(tx, ty, 0);
            }
            else
            {
                // GetCirclePos reads dir, which must already be RightDown at this point; the arc
                // point is still pulled in to x = 315 if it lies further right.
                Vector3 t = GetCirclePos(temp);
                if (t.x > halfWidth - xMarkWidth)
                {
                    markPos = new Vector3(halfWidth - xMarkWidth, t.y, 0);
                }
                else
                {
                    markPos = t;
                }
            }

        }
        else if (angle > 67.5 && angle <= 112.5)
        {
            dir = EnemyMarkPool.Direction.Right;

            // y is held between -390 at the bottom and 505 near the top; past 505 the mark drops
            // to 580 - 135 = 445.
            if (tempY < R - halfHeight || tempY > halfHeight - UpHeight)
            {
                if (tempY < R - halfHeight)
                {
                    markPos = new Vector3(subWidth, R - halfHeight, 0);
                }
                else
                {
                    markPos = new Vector3(subWidth, subHeight - UpHeight, 0);
                }
            }
            else
            {
                markPos = new Vector3(subWidth, tempY, 0);
            }

        }
        else if (angle > 112.5 && angle <= 157.5)
        {
            dir = EnemyMarkPool.Direction.RightUp;

            float tx, ty;

            // By default the ray meets the line y = 640 - 135 = 505 and the mark sits at y = 640 -
            // 70 - 135 = 435, e.g. an enemy at (400, 800) gives x = 505 * 400 / 800 = 252.5.
            ty = halfHeight - yMarkWidth - UpHeight;
            tx = CalculateX(temp, halfHeight - UpHeight);
            // Past x = 360 the ray leaves through the side first, e.g. (600, 800) gives 378.75, so
            // the mark goes to x = 315 at the side crossing, 360 * 800 / 600 = 480, capped at 435.
            if (tx > halfWidth)
            {
                tx = halfWidth - xMarkWidth;
                ty = CalculateY(temp, halfWidth);
                if (ty > halfHeight - yMarkWidth - UpHeight)
                {
                    ty = halfHeight - yMarkWidth - UpHeight;
                }
            }
            else if (tx > halfWidth - xMarkWidth)
            {
                tx = halfWidth - xMarkWidth;
            }

            markPos = new Vector3(tx, ty, 0);

        }
        else if (angle > 157.5 && angle <= 202.5)
        {
            dir = EnemyMarkPool.Direction.Up;

            // x is clamped to -315..315 and y is fixed at 580 - 165 = 415.
            if (tempX < -halfWidth + xMarkWidth)
            {
                tempX = -halfWidth + xMarkWidth;
            }
            else if (tempX > halfWidth - xMarkWidth)
            {
                tempX = halfWidth - xMarkWidth;
            }

            markPos = new Vector3(tempX, subHeight - BarHeight, 0);

        }
        else if (angle > 202.5 && angle <= 247.5)
        {
            dir = EnemyMarkPool.Direction.LeftUp;

            float tx, ty;

            // Mirror of RightUp against the left edge -360, with inset -315.
            ty = halfHeight - yMarkWidth - UpHeight;
            tx = CalculateX(temp, halfHeight - UpHeight);
            if (tx < -halfWidth)
            {
                tx = -halfWidth + xMarkWidth;
                ty = CalculateY(temp, -halfWidth);
                if (ty > halfHeight - yMarkWidth - UpHeight)
                {
                    ty = halfHeight - yMarkWidth - UpHeight;
                }
            }
            else if (tx < -halfWidth + xMarkWidth)
            {
                tx = -halfWidth + xMarkWidth;
            }

            markPos = new Vector3(tx, ty, 0);

        }
        else if (angle > 247.5 && angle <= 292.5)
        {
            dir = EnemyMarkPool.Direction.Left;

            // Mirror of Right, on x = -subWidth.
            if (tempY < R - halfHeight || tempY > halfHeight - UpHeight)
            {
                if (tempY < R - halfHeight)
                {
                    markPos = new Vector3(-subWidth, R - halfHeight, 0);
                }
                else
                {
                    markPos = new Vector3(-subWidth, subHeight - UpHeight, 0);
                }
            }
            else
            {
                markPos = new Vector3(-subWidth, tempY, 0);
            }

        }
        else if (angle > 292.5 && angle <= 337.5)
        {
            dir = EnemyMarkPool.Direction.LeftDown;

            float tx, ty;

            // Mirror of RightDown against the left edge; with dir set to LeftDown, GetCirclePos
            // takes the other root.
            ty = CalculateY(temp, -halfWidth);
            if (ty >= R - halfHeight)
            {
                tx = -halfWidth + xMarkWidth;
                markPos = new Vector3(tx, ty, 0);
            }
            else
            {
                Vector3 t = GetCirclePos(temp);
                if (t.x < -halfWidth + xMarkWidth)
                {
                    markPos = new Vector3(-halfWidth + xMarkWidth, t.y, 0);
                }
                else
                {
                    markPos = t;
                }
            }

        }

        // Reached only when the enemy is off screen, because the in-view branch has already
        // returned.
        SetData();
    }

    /// <summary>
    /// Slope of the ray from the view centre to the enemy; the sectors that call it never have x
    /// equal to zero.
    /// </summary>
    private float CalculateK(Vector3 v)
    {
        return v.y / v.x;
    }

    /// <summary>
    /// A, B and C are the coefficients of A x^2 + B x + C = 0, which comes from putting y = kx into
    /// a circle of radius R; the width and height terms in B put its centre on the lower corner of
    /// the side given by dir.
    /// </summary>
    private float CalculateA(Vector3 v)
    {
        return 1 + Mathf.Pow(CalculateK(v), 2);
    }

    /// <summary>
    /// Returns 0 for any dir other than LeftDown or RightDown, so the circle terms only hold in
    /// those two sectors.
    /// </summary>
    private float CalculateB(Vector3 v)
    {
        float t = 0;
        if (dir == EnemyMarkPool.Direction.LeftDown)
        {
            t = width + height * CalculateK(v);
        }
        else if (dir == EnemyMarkPool.Direction.RightDown)
        {
            t = height * CalculateK(v) - width;
        }

        return t;
    }

    private float CalculateC()
    {
        return 539200 - Mathf.Pow(R, 2);
    }

    /// <summary>
    /// Discriminant of the quadratic; a negative value means the ray misses the circle, and
    /// Mathf.Sqrt then gives NaN.
    /// </summary>
    private float CalculateD(Vector3 v)
    {
        return Mathf.Pow(CalculateB(v), 2) - 4 * CalculateA(v) * CalculateC();
    }

    /// <summary>
    /// Each sector keeps the root on its own side: LeftDown adds the square root and RightDown
    /// subtracts it.
    /// </summary>
    private float CalculateCircleX(Vector3 v)
    {
        float t = 0;

        if (dir == EnemyMarkPool.Direction.LeftDown)
        {
            t = (Mathf.Sqrt(CalculateD(v)) - CalculateB(v)) / (2 * CalculateA(v));
        }
        else if (dir == EnemyMarkPool.Direction.RightDown)
        {
            t = (-Mathf.Sqrt(CalculateD(v)) - CalculateB(v)) / (2 * CalculateA(v));
        }

        return t;
    }

    /// <summary>
    /// The matching y lies on the same ray y = kx.
    /// </summary>
    private float CalculateCircleY(float x, Vector3 v)
    {
        return CalculateK(v) * x;
    }

    private Vector3 GetCirclePos(Vector3 v)
    {
        float tempX = CalculateCircleX(v);
        float tempY = CalculateCircleY(tempX, v);

        return new Vector3(tempX, tempY, 0);
    }

    /// <summary>
    /// x where the ray meets the horizontal line y = y1; the upper corners pass y1 = 505.
    /// </summary>
    private float CalculateX(Vector3 v, float y1)
    {
        return y1 * v.x / v.y;
    }

    /// <summary>
    /// y where the ray meets the vertical line x = x1.
    /// </summary>
    private float CalculateY(Vector3 v, float x1)
    {
        return x1 * v.y / v.x;
    }

    /// <summary>
    /// Gives an angle from 0 to 360: the sign of the cross product's z shows which side to_ lies
    /// on, and halfWidth (360) minus the plain angle covers the other side; a zero z, as for
    /// straight up or down, takes the second branch.
    /// </summary>
    private float angle_360(Vector3 from_, Vector3 to_)
    {
        Vector3 v3 = Vector3.Cross(from_, to_);
        if (v3.z > 0)
        {
            return Vector3.Angle(from_, to_);
        }
        else
        {
            return halfWidth - Vector3.Angle(from_, to_);
        }

    }
}
