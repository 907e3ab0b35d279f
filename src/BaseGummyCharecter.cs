/*
 * Abstract base component for a board piece ("gummy"). It holds the piece's type, special and
 * state values, tunable animation timings, sound group names, particle references and callback
 * fields, and leaves all motion (Add, Slide, Fall, Remove, Special, LookAt, Scale) to subclasses.
 * The shared logic here sorts pieces by their enum values and manages attached swag objects. Swag
 * is cloned under named child transforms, tracked in CurrentSwag, and replaced one swag type at a
 * time.
 */
using System.Collections.Generic;
using UnityEngine;


using UnityEngine.UI;


public abstract class BaseGummyCharecter : MonoBehaviour
{

    public bool UseFallAnimationsOnPaths = false;
    public bool DestroyOnRelease = false;

    public enum GummyStateEnum
    {
        IDLE,
        ADDING,
        SLIDING,
        FALLING,
        REMOVING,
        SPECIAL,
        REMOVED
    };

    public enum GummyTypeEnum
    {
        NONE,
        DOUGHNUT,
        GUMDROP,
        CONE,
        SPRING,
        CUBE,
        STAR,
        ALLMIGHTY,
        ITEM_A,
        ITEM_B,
        ITEM_C,
        ITEM_D
    };

    public enum GummySpecialEnum
    {
        NONE,
        HORIZONTAL_CLEAR,
        VERTICAL_CLEAR,
        BLOCK_CLEAR,
        SUPER_CLEAR,
    }

    [SoundGroup]
    public string slideSG = "GL_Character_Slide_01_sfx";

    [SoundGroup]
    public string fallSG = "GL_Character_Slide_02_sfx";

    [SoundGroup]
    public string fallStopSG = "[None]";

    [SoundGroup]
    public string removeSG = "GL_Character_Pop_01_sfx";

    [SoundGroup]
    public string specialSG = "[None]";

    [SoundGroup]
    public string addSG = "[None]";

    [SoundGroup]
    public string initSG = "[None]";

    public string GummyID = string.Empty;
    public GummyTypeEnum GummyType = GummyTypeEnum.NONE;
    public GummySpecialEnum GummySpecial = GummySpecialEnum.NONE;
    public GummyStateEnum GummyState = GummyStateEnum.REMOVED;

    public PoolingSystemEx<BaseGummyCharecter> pool;

    public Transform LeftEyeTransform;
    public Transform RightEyeTransform;

    protected Vector2 DragAccumulated = new Vector2(0, 0);

    public float FallTime = 0.1f;
    public float SlideTime = 0.233f;

    public float EyeDirectionMult = 1.0f;

    public float BlinkMinTime = 0.2f;
    public float BlinkMaxTime = 3.0f;
    protected float BlinkTriggerTime = 0.2f;
    protected float BlinkAccumilatedTime = 0;

    public float DragDeadZone = 5;

    public float ShrinkTime = 0.2f;
    public float SlideToIdleFadeTime = 0.2f;

    public List<ParticleSystemRef> ParticleSystems = new List<ParticleSystemRef>();
    public ParticleSystem[] ParticleSystemsToStopOnRemove = new ParticleSystem[0];

    public List<SwagInfo> CurrentSwag = new List<SwagInfo> ();

    /// <summary>
    /// The delegates pass the gummy itself, so one handler can serve many pieces and tell them
    /// apart.
    /// </summary>
    public delegate void EventHandler(BaseGummyCharecter g);
    public delegate void DragEventHandler(BaseGummyCharecter g, Vector2 drag);

    public EventHandler OnRemoveAnimationCompleteEvent;
    public EventHandler OnAddAnimationCompleteEvent;
    public EventHandler OnSlideAnimationCompleteEvent;
    public EventHandler OnFallAnimationCompleteEvent;
    public EventHandler OnSpecialAnimationCompleteEvent;
    public EventHandler OnReleaseRequestEvent;

    public DragEventHandler OnDragEvent;

    protected bool HasBlinkAnimation = false;
    protected bool SpecialWasTriggerd = false;

    public float AnimSpeedModStartFall = 1.0f;
    public float AnimSpeedModFall = 1.0f;
    public float AnimSpeedModEndFall = 1.0f;

    public string AnimationPrefix = "Gumdrop_";

    public BaseSpecialsEffect SpecialEffect;

    protected bool SplatWasTriggerd = false;

    public BaseSpecialsEffect SplatEffect;

    protected bool ShouldDestroy = false;


    public abstract void LookAt(Vector2 position);
    public abstract void Remove();
    public abstract void Add();
    public abstract void Slide(Vector3 StartPos, Vector3 EndPos);
    public abstract void Fall(Vector3 StartPos, Vector3 EndPos);
    public abstract void Fall(List<Vector3> path);
    public abstract void Fall(List<Vector3> path, bool useLocalPosition);
    public abstract void Special();
    public abstract void Highlight();
    public abstract void Scale(float scale);
    public abstract void Init(PoolingSystemEx<BaseGummyCharecter> pool);

    public bool IsPowerGummy()
    {
        // Relies on enum order. For example, GUMDROP with HORIZONTAL_CLEAR is true, while
        // ALLMIGHTY or any ITEM_ type is false because they are ordered at or after ALLMIGHTY. A
        // NONE type with a special set also counts.
        return (GummyType < GummyTypeEnum.ALLMIGHTY && GummySpecial > GummySpecialEnum.NONE);
    }

    public bool IsItem()
    {
        // This range check depends on ITEM_A through ITEM_D staying contiguous and in order in
        // GummyTypeEnum. Inserting a value between them would change the result.
        return (GummyType <= GummyTypeEnum.ITEM_D && GummyType >= GummyTypeEnum.ITEM_A);
    }

    /// <summary>
    /// The whole list is treated as one set keyed by its first entry's SwagID and SwagType. An
    /// empty or null list does nothing, and so does a set whose ID is already attached.
    /// </summary>
    public void AddSwag(List<SwagInfo> swagList)
    {
        if (swagList == null) return;
        if (swagList.Count == 0) return;

        SwagInfo swag = swagList[0];

        string SwagID = swag.SwagID;
        

        // Find returns a SwagInfo or null, and Unity's implicit bool conversion turns that into a
        // found/not-found test.
        if (CurrentSwag.Find(o => o.SwagID == SwagID))
            return;

        string SwagType = swagList[0].SwagType;
        // Existing swag of the same type is removed first, so a piece carries at most one set per
        // type.
        RemoveSwagType(SwagType);

        foreach (SwagInfo swagInfo in swagList)
        {

            // Inactive children are included, and the search is repeated for each entry. The first
            // child whose name equals DummyName wins, and entries with no matching child are
            // skipped silently.
            Component[] childTransform = GetComponentsInChildren(typeof(Transform), true);
            Transform DummyTransform = null;

            foreach (Transform childTransformItem in childTransform)
            {
                if (childTransformItem.gameObject.name == swagInfo.DummyName)
                {
                    DummyTransform = childTransformItem;
                    break;
                }
            }

            if (DummyTransform != null)
            {
                SwagInfo newSwag = Instantiate(swagInfo);
                newSwag.transform.parent = DummyTransform;
                newSwag.transform.localPosition = Vector3.zero;
                newSwag.transform.localScale = Vector3.one;

                // The clone is renamed to its SwagType because RemoveSwagType matches by
                // GameObject name.
                newSwag.name = swagInfo.SwagType;

                CurrentSwag.Add(newSwag);
            }

        }
    }

    public void RemoveSwag(SwagInfo swag)
    {
        if (swag == null) return;
        // FindAll builds a separate list, so removing from CurrentSwag inside the loop does not
        // disturb the iteration. Every tracked copy with the same ID is removed and destroyed.
        List<SwagInfo> matchingSwag = CurrentSwag.FindAll(o => o.SwagID == swag.SwagID);

        foreach (SwagInfo match in matchingSwag)
        {
            CurrentSwag.Remove(match);
            Destroy(match.gameObject);
        }
    }

    public void RemoveSwagType(string swagType)
    {
        List<SwagInfo> matchingSwag = CurrentSwag.FindAll(o => o.name == swagType);

        foreach (SwagInfo match in matchingSwag)
        {
            CurrentSwag.Remove(match);
            Destroy(match.gameObject);
        }
    }

    public void ClearSwag()
    {
        foreach (SwagInfo swag in CurrentSwag)
        {
            Destroy(swag.gameObject);
        }

        CurrentSwag.Clear();
    }

    public bool IsDoingSpecial()
    {
        // With no SpecialEffect assigned this reports true regardless of SpecialWasTriggerd.
        // Otherwise it returns that flag.
        if (SpecialEffect != null)
        {
            return SpecialWasTriggerd;
        }
        else
        {
            return true;
        }
    }

}
