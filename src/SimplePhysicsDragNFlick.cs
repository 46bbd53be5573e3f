/*
 * Lets a finger grab a non-kinematic rigidbody on layer 28 and drag it through a SpringJoint on a
 * kinematic holder that follows the finger. HandleOnFingerDown, subscribed to FingerGestures in
 * Start, raycasts the touch. It creates the holder once, places it and attaches the joint. It then
 * swaps the body's drag, angular drag and gravity for the drag settings, keeping the old values.
 * While the finger stays down, FixedUpdate moves the holder onto the dragPlane box or the layer-27
 * walls. On release it restores the saved settings and detaches the body. Update fits
 * screenCamera's viewport to viewportBounds.
 */
using UnityEngine;

public class SimplePhysicsDragNFlick : SimplePhysicsBase 
{
    /// <summary>
    /// Used as 1 &lt;&lt; layer bitmasks in the raycasts, so these are layer indices, not masks.
    /// </summary>
    private const int DraggableObjectsLayer = 28;
    private const int WallsObjectsLayer     = 27;

    public Camera   screenCamera;
    public UITexture viewportBounds;
    public BoxCollider dragPlane;
    public bool attachToCenterOfMass;
    public bool keepCameraPosition = true;

    public float    spring = 50;
    public float    damper = 5;
    public float    drag = 10;
    public float    angularDrag = 5;
    public float    springMaxDistance = 0.5f;

    private SpringJoint     _springJoint;
    private Vector3         _springOffset;

    private float           _oldDrag;
    private float           _oldAngularDrag;
    private bool            _oldGravity;
    private FingerGestures.Finger _finger;

    protected void Awake()
    {
        interactionType = InteractionType.DRAG;
        Vector3 newPosition = screenCamera.transform.position;
        // The camera is moved under comicUIRoot. With keepCameraPosition, its old world position
        // is reused as the new local position.
        screenCamera.transform.parent = PersistentData.Instance.comicUIRoot.transform;

        if(keepCameraPosition == true)
            screenCamera.transform.localPosition = newPosition;
    }

    protected void Start() 
    {
        FingerGestures.OnFingerEvent += HandleOnFingerDown;
    }

    protected void OnDestroy()
    {
        FingerGestures.OnFingerEvent -= HandleOnFingerDown;
        _springJoint    = null;
        _finger         = null;
        // The camera no longer sits under this object, so it has to be destroyed here explicitly.
        Destroy(screenCamera.gameObject);
        screenCamera    = null;
    }

    protected void Update() 
    {
        if( viewportBounds != null )
        {
            // worldCorners index 0 is bottom-left and 2 is top-right. For example, viewport
            // corners (0.25,0.1) and (0.75,0.9) give Rect(0.25, 0.1, 0.5, 0.8).
            var bounds = viewportBounds.worldCorners;
            var min = PersistentData.Instance.mainCamera.WorldToViewportPoint( bounds[ 0 ] );
            var max = PersistentData.Instance.mainCamera.WorldToViewportPoint( bounds[ 2 ] );

            screenCamera.rect = new Rect( min.x, min.y, max.x - min.x, max.y - min.y );
        }
        else
        {
            screenCamera.rect = new Rect( 0, 0, 1, 1 );   
        }
    }

    protected void FixedUpdate()
    {
        // Check to see if the finger is still down
        if( _finger != null )
        {
            if( _finger.IsDown )
            {
                // If it is then move spring to proper position
                Ray cameraRay = screenCamera.ScreenPointToRay(_finger.Position );
                RaycastHit raycastHit;

                // If there is a draggging plane attached then raycast hit that plane
                // otherwise stay within the layer mask
                if( dragPlane != null )
                {
                    if( dragPlane.Raycast( cameraRay, out raycastHit, float.PositiveInfinity ) == true )
                    {
                        // The hit is flattened onto the plane's local y = 0. The offset saved at
                        // grab time is then added back, so the grabbed point keeps its place
                        // relative to the finger.
                        Vector3 hit = dragPlane.transform.InverseTransformPoint( raycastHit.point );
                        hit.y = 0;
                        hit         = dragPlane.transform.TransformPoint( hit );

                        _springJoint.transform.position = hit + _springOffset;
                        UpdateInteraction();
                    }
                }
                else
                {
                    // Without a dragPlane, the holder follows the finger over wall colliders only,
                    // and it stays put where the ray hits no wall.
                    if( Physics.Raycast( cameraRay, out raycastHit, float.PositiveInfinity, 1 << WallsObjectsLayer ) )
                    {
                        _springJoint.transform.position = raycastHit.point;
                        UpdateInteraction();
                    }
                }

                // Returning here keeps _finger set, so the drag continues on the next physics
                // step.
                return;
            }
            else
            {
                // Remove spring
                if( _springJoint.connectedBody != null )
                {
                    // This restores the values saved at grab time before detaching, so the body
                    // falls and slows as it did before.
                    _springJoint.connectedBody.drag     = _oldDrag;
                    _springJoint.connectedBody.angularDrag = _oldAngularDrag;
                    _springJoint.connectedBody.useGravity  = _oldGravity;
                    _springJoint.connectedBody          = null;
                }
                
                // Clearing _finger lets a new finger-down start a grab. The holder and joint are
                // kept for reuse.
                _finger     = null;
            }
        }
    }

    private void HandleOnFingerDown( FingerEvent eventData )
    {
        // Only one grab is allowed at a time, and only finger-down events start one.
        if( _finger == null && eventData is FingerDownEvent )
        {
            Ray cameraRay = screenCamera.ScreenPointToRay( eventData.Finger.Position );
            RaycastHit raycastHit;

            if( !Physics.Raycast( cameraRay, out raycastHit, float.PositiveInfinity, 1 << DraggableObjectsLayer ) )
                return;

            // If finger down hits a rigidbody then allow dragging
            if( raycastHit.rigidbody == null || raycastHit.rigidbody.isKinematic )
                return;

            // Do we need to spawn the the spring joint holder
            if( _springJoint == null )
            {
                // Created on the first grab only. It is kinematic, so the joint pulls the body
                // while the holder moves only when code sets its position.
                var obj = new GameObject( "Rigidbody dragger" );
                obj.transform.parent = transform;

                var body            = obj.AddComponent<Rigidbody>();
                body.isKinematic    = true;

                _springJoint        = obj.AddComponent<SpringJoint>();
            }

            // If they are using a drag plane then we need to find initial point of contact
            if( dragPlane != null )
            {
                // The holder starts at the grabbed point flattened onto the plane. The offset is
                // that point minus where the camera ray meets the plane. For example, (1,0,2)
                // minus (1.2,0,2) gives (-0.2,0,0), which FixedUpdate adds back.
                Vector3 hit = dragPlane.transform.InverseTransformPoint( raycastHit.point );
                hit.y = 0;
                hit         = dragPlane.transform.TransformPoint( hit );
                _springJoint.transform.position = hit;

                RaycastHit dragRaycastHit;
                if( dragPlane.Raycast( cameraRay, out dragRaycastHit, float.PositiveInfinity ) ) 
                {
                    _springOffset = hit - dragRaycastHit.point;
                }
                else
                {
                    _springOffset = Vector3.zero;
                }
            }
            else
            {
                _springJoint.transform.position = raycastHit.point;
            }
            

            if (attachToCenterOfMass)
            {
                // centerOfMass is in the body's local space. It is rotated into world space,
                // offset by the body's position, then converted into the holder's local space for
                // the anchor.
                var anchor = raycastHit.transform.TransformDirection(raycastHit.rigidbody.centerOfMass) + raycastHit.rigidbody.transform.position;
                anchor = _springJoint.transform.InverseTransformPoint(anchor);
                _springJoint.anchor = anchor;
            }
            else
            {
                // A zero anchor attaches the spring at the holder's origin, which is where the
                // grab point was placed.
                _springJoint.anchor = Vector3.zero;
            }
            
            _springJoint.spring         = spring;
            _springJoint.damper         = damper;
            _springJoint.maxDistance   = springMaxDistance;
            _springJoint.connectedBody  = raycastHit.rigidbody;
            // These are read after connectedBody is set and before the overrides below, so they
            // hold the body's own values.
            _oldDrag                    = _springJoint.connectedBody.drag;
            _oldAngularDrag             = _springJoint.connectedBody.angularDrag;
            _oldGravity                 = _springJoint.connectedBody.useGravity;
            _springJoint.connectedBody.drag      = drag;
            _springJoint.connectedBody.angularDrag  = angularDrag;
            _springJoint.connectedBody.useGravity   = false;

            // Set last, because FixedUpdate and the single-grab check both key on _finger.
            _finger     = eventData.Finger;
        }
    }
}
