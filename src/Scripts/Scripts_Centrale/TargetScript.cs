/*
 * Scrolls a target object sideways with one-finger swipes and keeps a ring of panorama pieces
 * around it. Update reads the first touch only when the parental gate and the card view are off
 * and the finger is not over UI. On Moved frames it translates the target against the finger,
 * records the direction and calls MovePanorama. On release it runs a 2D overlap test at depth 2 to
 * see whether an active object was touched.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TargetScript : MonoBehaviour
{
    public EventSystem eventSystem;
    /// <summary>
    /// Overwritten in Awake with the object's starting position.
    /// </summary>
    private Vector3 targetLocation = new Vector3(81.9f, -22f, 0);

    private bool touchedActiveObj;
    public bool isMoving;
    private Vector3 touchPosition;
    private Touch touch; // tocco singolo player

    private bool movingLeft; // movimento target
    /// <summary>
    /// Update sets this to 3 on every active frame.
    /// </summary>
    private float coeffMovement = .75f;

    private bool stopTouch;
    public ParentalGate parentalGate;
    public CentraleCamera cameraCentrale;

    // Use this for initialization
    private void Awake()
    {
        this.targetLocation = this.transform.position;
    }

    // Update is called once per frame
    private void Update()
    {
        if (!parentalGate.ParentalGateOn && !CentraleLevelManager.LevelManager.isShowingCard)
        {
            this.coeffMovement = 3;

            if (Input.touches.Length > 0)
            {
                // Touches over UI are ignored for the whole frame.
                if (eventSystem.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    return;
                }

                this.touch = Input.GetTouch(0);

                switch (this.touch.phase)
                {
                    case TouchPhase.Began:
                        this.stopTouch = false;
                        this.touchedActiveObj = false;
                        break;

                    case TouchPhase.Moved:
                        if (!this.touchedActiveObj)
                        {
                            this.isMoving = true;
                            var touchDeltaPosition = Input.GetTouch(0).deltaPosition;


                            // The target moves opposite to the finger. For example, a delta of +20
                            // pixels × 3 × 0.016 seconds moves it -0.96 units.
                            this.transform.Translate(-touchDeltaPosition.x * this.coeffMovement * Time.deltaTime, 0, 0);

                            // A zero delta leaves moveToLeft as it was.
                            if (-touchDeltaPosition.x < 0)
                            {
                                TWLevelMover2D.Instance.moveToLeft = true;

                            }
                            else if (-touchDeltaPosition.x > 0)
                            {
                                TWLevelMover2D.Instance.moveToLeft = false;

                            }

                            this.MovePanorama();
                        }
                        break;

                    case TouchPhase.Ended:
                        this.stopTouch = true;
                        this.isMoving = false;

                        // Recupera le coordinate dell'oggetto sensibile toccato?
                        this.touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 2f);

                        Collider2D spotPoint = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));
                        // Active objects count only while the camera is not moving.
                        if (spotPoint && spotPoint.tag == "ActiveObject" && !cameraCentrale.CameraMoving)
                        {
                            this.touchedActiveObj = true;
                            return;
                        }
                        break;
                }
            }

        }
    }

    // il panorama gira: quando il Target entra nel pezzo a un capo, il pezzo all'altro capo passa oltre
    private void MovePanorama()
    {
        TWLevelMover2D mover = TWLevelMover2D.Instance;
        mover.UpdateWorldStartX();

        // Finds the piece farthest from the side the target is moving toward. Example: with pieces
        // at X 0, 20 and 40 moving left, index 2 is picked.
        int otherEnd = 0;
        for (int i = 1; i < mover.currentLevels.Count; i++)
        {
            float x = mover.currentLevels[i].transform.position.x;
            if (mover.moveToLeft ? x > mover.currentLevels[otherEnd].transform.position.x : x < mover.currentLevels[otherEnd].transform.position.x)
            {
                otherEnd = i;
            }
        }

        Transform floor = mover.currentLevels[otherEnd].transform.FindChild("floor");
        // Piece width is the floor collider width times its scale, for example 20 × 1.5 = 30.
        float levelWidth = floor.GetComponent<BoxCollider2D>().size.x * floor.localScale.x;

        // That piece is recycled once the target comes within one piece width of the world's start
        // (moving left) or far edge (moving right).
        if (mover.moveToLeft && this.transform.position.x < mover.GetWorldStartX() + levelWidth)
        {
            mover.MoveToLeftLevel(otherEnd);
        }
        else if (!mover.moveToLeft && this.transform.position.x > mover.GetWorldFarXPoint() - levelWidth)
        {
            mover.MoveToRightLevel(otherEnd);
        }
    }
}
