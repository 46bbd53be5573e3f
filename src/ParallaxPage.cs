/*
 * A 180-degree comic page that pans its background and parallax layers as the device turns.
 * FixedUpdate integrates the gyroscope's Y rotation rate into an angle. While that angle stays
 * within ±rotationClamp degrees, UpdatePositions maps it to a horizontal offset. CachePositions
 * must run first, since it records each layer's start position and the pannable width that the
 * offset scales against. On a gyroscope-equipped device, Start also shows either a first-time
 * instructions panel or a beacon.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ParallaxPage : ComicPage
{
    private const string degreePageInstructionsPath = "General/Prefabs/General/GUI/Insructions Screen Prefabs/Instructions Degree Panel/InstructionsDegreePanel";
    private const string beaconPath = "General/Prefabs/General/GUI/Beacon/ParallaxPageBeacon";
    public GameObject backgroundPP;
    public List<ParallaxDepth> depths = new List<ParallaxDepth>();
    public List<ParallaxObject> parallaxObjects = new List<ParallaxObject>();
    public int parallaxFactor = 5;
    public float rotationClamp = 90;
    private Camera camera;
    private float frustumHeight;
    private float frustumWidth;
    private float viewableWidth;
    public float degrees;
    [HideInInspector]
    public bool gyroIsUpdated = false;
    private float distanceCovered;
    private bool isInitialized = false;
    private bool interacted = false;

   

    protected override void Awake()
    {
        Setup();
        base.Awake();
    }

    private void Setup()
    {
        // The ONE_EIGHTY type makes the sequence controller slide this page in and out like a
        // panel page.
        pageType = PageType.ONE_EIGHTY;
    }

    public override void Init()
    {
        base.Init();

        // The gyroscope is always switched on, but motion is only tracked when the device reports
        // that it has one.
        Input.gyro.enabled = true;

        if (SystemInfo.supportsGyroscope)
        {
            isInitialized = true;
        }
    }

    public override void InitPanelGroups()
    {
        base.InitPanelGroups();
    }

    void Start()
    {
        // Positions are cached before anything moves, so every offset is measured from the
        // authored layout.
        CachePositions();


        if (SystemInfo.supportsGyroscope)
        {
            if (GameDataManager.Instance.CheckFirstTimeDegreePage())
            {
                InstructionsDegreePanel tempInstruct = ElletecHelper.InstantiatePrefabFromResources<InstructionsDegreePanel>(degreePageInstructionsPath, PageSequenceController.Instance.gameObject);
                tempInstruct.SetParallaxPage(this);
            }
            else
            {
                BeaconAnimation lBeacon = ElletecHelper.InstantiatePrefabFromResources<BeaconAnimation>(beaconPath, 
                                                PageSequenceController.Instance.gameObject, new Vector3(250f, 400f)); 
                lBeacon.StartGlowAnimation(true);
            }
        }
    }

    protected override ComicPanelGroup LoadPanelGroup(int groupID)
    {
        // Panel groups are parented under the background so they pan with it, and each one starts
        // inactive.
        ComicPanelGroup panelGroup = ElletecHelper.InstantiatePrefabFromResources<ComicPanelGroup>(panelGroupObjects[groupID].panelGroupName, backgroundPP);
        panelGroup.gameObject.SetActive(false);
        return panelGroup;
    }

    public void CachePositions()
    {
        // In the editor the main camera is used, but the GUI camera takes over whenever one is
        // available.
        if (Application.isEditor)
            camera = ElletecHelper.FindCameraByName("Main Camera");

        if (PersistentData.Instance != null)
        {
            if (PersistentData.Instance.guiCamera != null)
                camera = PersistentData.Instance.guiCamera;
        }

        frustumHeight = UIRoot.list[0].activeHeight;
        // The visible width is the UI root height times the camera aspect; for example, 768 × 4/3
        // gives 1024.
        frustumWidth = frustumHeight * camera.aspect;

        for (int x = 0; x < parallaxObjects.Count; x++)
        {
            parallaxObjects[x].initialPosition = parallaxObjects[x].obj.transform.localPosition;
        }

        CalculateViewDistance();
    }

    void CalculateViewDistance()
    {
        Bounds tempBounds = NGUIMath.CalculateRelativeWidgetBounds(backgroundPP.transform);
        Vector3 tempVector = tempBounds.size;
        // This is the width that can pan off-screen. A 3000-wide background on a 1024-wide view
        // gives 1976, so it can shift 988 each way.
        viewableWidth = tempVector.x - frustumWidth;
    }


    void FixedUpdate()
    {
        if (isInitialized)
        {
            // The rotation rate in radians per second times the step time adds up to an angle in
            // radians. Turning right lowers it.
            distanceCovered -= Input.gyro.rotationRateUnbiased.y * Time.deltaTime;
            float currentDegree = distanceCovered * Mathf.Rad2Deg;

            // Outside the clamp the layers stay at their last in-range positions while the angle
            // keeps accumulating.
            if (currentDegree <= rotationClamp && currentDegree >= -rotationClamp)
            {
                SimplePhysicsBase.UpdateInteraction(SimplePhysicsBase.InteractionType.GYRO, ref interacted);
                UpdatePositions(currentDegree);
            }
        }
    }

    public void UpdatePositions(float degree)
    {
        // For example, 45° with a clamp of 90 gives 0.5; with a viewable width of 1976 the target
        // is 494, and the background moves to x = −494.
        float tempDeg = degree / rotationClamp ;
        float currentTarget = tempDeg * (viewableWidth / 2);


        backgroundPP.transform.localPosition = new Vector3(-currentTarget,
            backgroundPP.transform.localPosition.y, backgroundPP.transform.localPosition.z);

        for (int x = 0; x < parallaxObjects.Count; x++)
        {
            ParallaxObject parallaxObject = parallaxObjects[x];
            float depth = parallaxObject.depth / 100.0f;
            float parralaxfactor = parallaxFactor;
            // Deeper layers move further. Depth 20 with factor 5 gives a multiplier of 1 + 0.2 × 5
            // = 2, so a target of 494 shifts the layer 988 left of its start.
            parallaxObject.obj.transform.localPosition = new Vector3(parallaxObject.initialPosition.x + -currentTarget * (1 + depth * parralaxfactor), parallaxObject.obj.transform.localPosition.y, parallaxObject.obj.transform.localPosition.z);
        }
    }

    public float GetDistanceCovered()
    {
        // Returns the accumulated angle in degrees, including any turning past the clamp.
        return (distanceCovered * Mathf.Rad2Deg);
    }
}
