// Stand-in for iTween (the project's customised version): each tween is an iTween component on the object it moves; it waits
// its delay, eases the value over its time (scaled or unscaled), loops or ping-pongs, and calls its callbacks (a method
// name sent with SendMessage, or a delegate called directly). ColorTo colours tk2d sprites and text, TextMeshPro, TextMesh,
// UI graphics or else the renderer's material.
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce,
        easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    public enum LoopType { none, loop, pingPong }

    /// <summary>The keys of the argument table (the project's names for them).</summary>
    public static class PARAM_LIST
    {
        public const string IS_LOCAL = "islocal";
        public const string X = "x";
        public const string Y = "y";
        public const string Z = "z";
        public const string POSITION = "position";
        public const string TIME = "time";
        public const string DELAY = "delay";
        public const string EASE_TYPE = "easetype";
        public const string LOOP_TYPE = "looptype";
        public const string COLOR = "color";
        public const string FROM = "from";
        public const string TO = "to";
        public const string CALL_UPDATE_METHOD = "onupdate";
        public const string TARGET_UPDATE_METHOD = "onupdatetarget";
        public const string CALL_END_METHOD = "oncomplete";
        public const string CALL_END_METHOD_TARGET = "oncompletetarget";
        public const string IGNORE_TIME_SCLAE = "ignoretimescale";
    }

    // ---------------- the tweens alive (Stop() stops them all) ----------------
    private static readonly List<iTween> sTweens = new List<iTween>();

    private Hashtable mArgs;
    private string mType, mMethod;
    private float mTime, mDelay, mElapsed;
    private EaseType mEase;
    private LoopType mLoop;
    private bool mIgnoreTimeScale, mBegun, mReverse, mStopped, mStartCalled;
    private Action<float> mApply;        // puts the value at a raw percentage (0..1) of the way

    /// <summary>Pairs of key and value into an argument table (keys ignore case, as "onComplete" shows).</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        // With an odd number of arguments this logs the error and returns an empty table. iTween's
        // own Hash returns null after the same error.
        if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return table; }
        for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    // ---------------- the functions ----------------
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
    public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, "move", "add"); }

    /// <summary>Puts the object at the given place now and moves it back to where it was.</summary>
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        args = Copy(args);
        Transform t = target.transform;
        bool local = Bool(args, "islocal", false);
        Vector3 original = local ? t.localPosition : t.position;
        Vector3 from = TargetVector(args, "position", original, local);
        if (local) t.localPosition = from; else t.position = from;
        BackTo(args, "position", original);
        Launch(target, args, "move", "to");
    }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }

    /// <summary>Gives the object the given scale now and scales it back to what it was.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        args = Copy(args);
        Vector3 original = target.transform.localScale;
        target.transform.localScale = TargetVector(args, "scale", original, true);
        BackTo(args, "scale", original);
        Launch(target, args, "scale", "to");
    }

    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "rotate", "add"); }

    /// <summary>Turns the object to the given angles now and turns it back to where it was.</summary>
    public static void RotateFrom(GameObject target, Hashtable args)
    {
        args = Copy(args);
        Transform t = target.transform;
        bool local = Bool(args, "islocal", false);
        Vector3 original = local ? t.localEulerAngles : t.eulerAngles;
        Vector3 from = TargetVector(args, "rotation", original, local);
        if (local) t.localEulerAngles = from; else t.eulerAngles = from;
        BackTo(args, "rotation", original);
        Launch(target, args, "rotate", "to");
    }

    /// <summary>A From tween goes back to the original: the same keys (the whole vector, or the axes given) now hold it.</summary>
    private static void BackTo(Hashtable args, string key, Vector3 original)
    {
        if (args[key] != null) { args[key] = original; return; }
        if (IsNumber(args["x"])) args["x"] = original.x;
        if (IsNumber(args["y"])) args["y"] = original.y;
        if (IsNumber(args["z"])) args["z"] = original.z;
    }

    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "position"); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, "shake", "rotation"); }
    /// <summary>
    /// Launches without checking for "onupdate", "from" and "to". iTween's ValueTo logs an error
    /// and starts no tween when any of them is missing. Here a missing or mismatched pair only
    /// shows up when the tween begins, where PrepareValue logs the error and disposes of the tween.
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }

    public static void ColorTo(GameObject target, Color color, float time) { ColorTo(target, Hash("color", color, "time", time)); }

    /// <summary>Colours the object and, unless "includechildren" is false, each of its children that shows something
    /// (their tweens call no callbacks: the object's does).</summary>
    public static void ColorTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "color", "to");
        if (!Bool(args, "includechildren", true)) return;
        Hashtable childArgs = Copy(args);
        foreach (string key in new[] { "onstart", "onupdate", "oncomplete" }) childArgs.Remove(key);
        foreach (Transform child in target.transform.GetComponentsInChildren<Transform>(true))
            if (child != target.transform && ColorAccess(child.gameObject, out _, out _)) Launch(child.gameObject, childArgs, "color", "to");
    }

    /// <summary>Stops every tween.</summary>
    public static void Stop() { foreach (iTween t in sTweens.ToArray()) t.Dispose(); }

    /// <summary>Stops the tweens on that object.</summary>
    public static void Stop(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.Dispose(); }

    /// <summary>Stops the tweens on that object whose kind begins with the given name ("scale", "moveto", ...).</summary>
    public static void Stop(GameObject target, string type)
    {
        foreach (iTween t in target.GetComponents<iTween>())
            if ((t.mType + t.mMethod).StartsWith(type, StringComparison.OrdinalIgnoreCase)) t.Dispose();
    }

    // ---------------- one tween ----------------
    private static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        iTween t = target.AddComponent<iTween>();
        t.mArgs = Copy(args);
        t.mType = type;
        t.mMethod = method;
        t.mTime = Float(args, "time", 1f);
        t.mDelay = Float(args, "delay", 0f);
        t.mEase = EnumArg<EaseType>(args, "easetype", EaseType.easeOutExpo);
        t.mLoop = EnumArg<LoopType>(args, "looptype", LoopType.none);
        t.mIgnoreTimeScale = Bool(args, "ignoretimescale", false);
        if (!sTweens.Contains(t)) sTweens.Add(t);
    }

    private void Awake()
    {
        if (!sTweens.Contains(this)) sTweens.Add(this);
        // a copy of a running tween (Instantiate) starts again, on its own object
        mBegun = mReverse = mStartCalled = false;
        mElapsed = 0f;
        mApply = null;
    }
    private void OnDestroy() { sTweens.Remove(this); }

    private void Dispose()
    {
        mStopped = true;
        sTweens.Remove(this);
        Destroy(this);
    }

    private void Update()
    {
        if (mStopped || mArgs == null) return;
        mElapsed += mIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (mElapsed < mDelay) return;
        if (!mBegun) { Begin(); if (mStopped) return; }

        float p = mTime > 0f ? Mathf.Clamp01((mElapsed - mDelay) / mTime) : 1f;
        mApply(mReverse ? 1f - p : p);
        Callback("onupdate", mType == "value" ? mCurrentValue : mArgs["onupdateparams"]);
        if (p < 1f) return;

        if (mLoop == LoopType.none) { Dispose(); Callback("oncomplete", mArgs["oncompleteparams"]); return; }
        if (mLoop == LoopType.pingPong) mReverse = !mReverse;
        mElapsed = 0f;     // the next round waits the delay again
        Callback("oncomplete", mArgs["oncompleteparams"]);
    }

    /// <summary>The tween starts (after its delay): it takes the values it starts from, and a newer tween of the same kind
    /// on the object takes over from an older one still running.</summary>
    private void Begin()
    {
        mBegun = true;
        if (mType != "value")
            foreach (iTween other in GetComponents<iTween>())
                if (other != this && other.mBegun && !other.mStopped && other.mType == mType && other.mMethod == mMethod) other.Dispose();
        mApply = Prepare();
        if (!mStartCalled) { mStartCalled = true; Callback("onstart", mArgs["onstartparams"]); }
    }

    private object mCurrentValue;

    private Action<float> Prepare()
    {
        Transform t = transform;
        bool local = Bool(mArgs, "islocal", false);
        switch (mType + mMethod)
        {
            case "moveto":
                if (mArgs["path"] != null) return PreparePath(t, local);
                {
                    Vector3 from = local ? t.localPosition : t.position;
                    Vector3 to = TargetVector(mArgs, "position", from, local);
                    return p =>
                    {
                        Vector3 v = Axes(mArgs, "position", Ease(from, to, p), local ? t.localPosition : t.position);
                        if (local) t.localPosition = v; else t.position = v;
                    };
                }
            case "moveadd":
                {
                    Vector3 amount = TargetVector(mArgs, "amount", Vector3.zero, local);
                    Vector3 done = Vector3.zero;
                    return p =>
                    {
                        Vector3 now = Ease(Vector3.zero, amount, p), step = now - done;
                        done = now;
                        // The "space" argument is never read. "islocal" picks localPosition;
                        // otherwise the step goes through Translate in Space.Self. iTween's
                        // MoveAdd translates in whatever space "space" names, and uses Self when
                        // it is absent.
                        if (local) t.localPosition += step; else t.Translate(step, Space.Self);
                    };
                }
            case "scaleto":
                {
                    Vector3 from = t.localScale, to = TargetVector(mArgs, "scale", from, true);
                    return p => t.localScale = Axes(mArgs, "scale", Ease(from, to, p), t.localScale);
                }
            case "rotateto":
                {
                    Vector3 from = local ? t.localEulerAngles : t.eulerAngles;
                    Vector3 to = TargetVector(mArgs, "rotation", from, local);
                    // each angle turns the short way round
                    to = new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x), from.y + Mathf.DeltaAngle(from.y, to.y), from.z + Mathf.DeltaAngle(from.z, to.z));
                    return p => { Vector3 v = Ease(from, to, p); if (local) t.localEulerAngles = v; else t.eulerAngles = v; };
                }
            case "rotateadd":
                {
                    Vector3 amount = TargetVector(mArgs, "amount", Vector3.zero, local);
                    Vector3 done = Vector3.zero;
                    // This also always rotates in Space.Self and ignores "space". iTween's
                    // RotateAdd rotates in the space that argument gives.
                    return p => { Vector3 now = Ease(Vector3.zero, amount, p); t.Rotate(now - done, Space.Self); done = now; };
                }
            case "shakeposition":
                {
                    Vector3 origin = local ? t.localPosition : t.position;
                    Vector3 amount = TargetVector(mArgs, "amount", Vector3.zero, local);
                    return p => { Vector3 v = origin + Shake(amount, p); if (local) t.localPosition = v; else t.position = v; };
                }
            case "shakerotation":
                {
                    Quaternion origin = t.localRotation;
                    Vector3 amount = TargetVector(mArgs, "amount", Vector3.zero, local);
                    return p => t.localRotation = origin * Quaternion.Euler(Shake(amount, p));
                }
            case "colorto":
                {
                    if (!ColorAccess(gameObject, out Func<Color> get, out Action<Color> set)) return p => { };
                    Color from = get();
                    Color to = mArgs["color"] is Color c ? c : from;
                    return p => set(Ease(from, to, p));
                }
            default:
                return PrepareValue();
        }
    }

    /// <summary>ValueTo: float (ints are cast to floats, as iTween does), Vector2, Vector3, Color or Rect.</summary>
    private Action<float> PrepareValue()
    {
        object a = mArgs["from"], b = mArgs["to"];
        if (IsNumber(a) && IsNumber(b))
        {
            float fa = Convert.ToSingle(a), fb = Convert.ToSingle(b);
            return p => mCurrentValue = Ease(fa, fb, p);
        }
        if (a is Vector2 va && b is Vector2 vb) return p => mCurrentValue = (Vector2)Ease((Vector3)va, vb, p);
        if (a is Vector3 v3a && b is Vector3 v3b) return p => mCurrentValue = Ease(v3a, v3b, p);
        if (a is Color ca && b is Color cb) return p => mCurrentValue = Ease(ca, cb, p);
        if (a is Rect ra && b is Rect rb)
            return p => mCurrentValue = new Rect(Ease(ra.x, rb.x, p), Ease(ra.y, rb.y, p), Ease(ra.width, rb.width, p), Ease(ra.height, rb.height, p));
        Debug.LogError("iTween Error: ValueTo() only works with float, int, Vector2, Vector3, Color and Rect values, of one type.");
        Dispose();
        return p => { };
    }

    /// <summary>MoveTo along "path" (Vector3s or Transforms): a Catmull-Rom curve through the points, from where the object is,
    /// turning it to face the way it goes when "orienttopath" is set.</summary>
    private Action<float> PreparePath(Transform t, bool local)
    {
        var points = new List<Vector3>();
        foreach (object o in (IEnumerable)mArgs["path"])
            points.Add(o is Transform pt ? (local ? pt.localPosition : pt.position) : (Vector3)o);
        Vector3 start = local ? t.localPosition : t.position;
        if (points.Count == 0 || points[0] != start) points.Insert(0, start);
        if (points.Count == 1) points.Add(start);
        bool orient = Bool(mArgs, "orienttopath", false);
        return p =>
        {
            float e = EaseValue(mEase, p);
            Vector3 v = PathPoint(points, e);
            if (local) t.localPosition = v; else t.position = v;
            if (orient)
            {
                Vector3 ahead = PathPoint(points, Mathf.Min(1f, e + 0.05f));
                Vector3 worldAhead = local && t.parent != null ? t.parent.TransformPoint(ahead) : ahead;
                if ((worldAhead - t.position).sqrMagnitude > 1e-8f) t.LookAt(worldAhead);
            }
        };
    }

    private static Vector3 PathPoint(List<Vector3> pts, float u)
    {
        int segments = pts.Count - 1;
        float f = Mathf.Clamp(u, 0f, 1f) * segments;
        int i = Math.Min((int)f, segments - 1);
        float s = f - i;
        Vector3 p0 = i > 0 ? pts[i - 1] : pts[0] * 2f - pts[1];
        Vector3 p1 = pts[i], p2 = pts[i + 1];
        Vector3 p3 = i + 2 < pts.Count ? pts[i + 2] : pts[i + 1] * 2f - pts[i];
        // Catmull-Rom: passes through p1 at s=0 and p2 at s=1
        return 0.5f * (2f * p1 + (p2 - p0) * s + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (s * s) + (3f * p1 - p0 - 3f * p2 + p3) * (s * s * s));
    }

    /// <summary>A random offset within the amount, fading to nothing as the shake ends.</summary>
    private static Vector3 Shake(Vector3 amount, float p)
    {
        if (p >= 1f) return Vector3.zero;
        float k = 1f - p;
        return new Vector3(UnityEngine.Random.Range(-amount.x, amount.x) * k, UnityEngine.Random.Range(-amount.y, amount.y) * k,
            UnityEngine.Random.Range(-amount.z, amount.z) * k);
    }

    /// <summary>Calls a callback: a method name sent to the "...target" object (else this one), or a delegate.</summary>
    private void Callback(string key, object arg)
    {
        object cb = mArgs[key];
        if (cb == null) return;
        if (cb is string method)
        {
            GameObject target = mArgs[key + "target"] as GameObject ?? gameObject;
            if (target != null) target.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
        }
        else if (cb is Delegate d)
        {
            try { d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }
    }

    // ---------------- what ColorTo colours ----------------
    private static bool ColorAccess(GameObject g, out Func<Color> get, out Action<Color> set)
    {
        get = null; set = null;
        if (g.GetComponent<tk2dBaseSprite>() is tk2dBaseSprite sp) { get = () => sp.color; set = c => sp.color = c; }
        else if (g.GetComponent<tk2dTextMesh>() is tk2dTextMesh tm) { get = () => tm.color; set = c => tm.color = c; }
        else if (g.GetComponent<Graphic>() is Graphic gr) { get = () => gr.color; set = c => gr.color = c; }
        else if (g.GetComponent<TextMesh>() is TextMesh mesh) { get = () => mesh.color; set = c => mesh.color = c; }
        else if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sr) { get = () => sr.color; set = c => sr.color = c; }
        else if (g.GetComponent<Renderer>() is Renderer r && r.material != null)
        {
            get = () => r.material.GetColor("_Color"); set = c => r.material.SetColor("_Color", c);
        }
        return get != null;
    }

    // ---------------- arguments ----------------
    private static Hashtable Copy(Hashtable args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in args) table[e.Key] = e.Value;
        return table;
    }

    private static bool IsNumber(object o) { return o is float || o is int || o is double || o is long || o is short || o is byte || o is decimal; }
    private static float Float(Hashtable args, string key, float def) { return IsNumber(args[key]) ? Convert.ToSingle(args[key]) : def; }
    private static bool Bool(Hashtable args, string key, bool def) { return args[key] is bool b ? b : def; }

    private static T EnumArg<T>(Hashtable args, string key, T def) where T : struct
    {
        object v = args[key];
        if (v is T e) return e;
        if (v is string s && System.Enum.TryParse(s, true, out T parsed)) return parsed;
        return def;
    }

    /// <summary>The vector a tween goes to: the whole of key (a Vector3, or a Transform's place, angles or scale) over the
    /// current value, then "x", "y" and "z" each over their part.</summary>
    private static Vector3 TargetVector(Hashtable args, string key, Vector3 current, bool local)
    {
        Vector3 v = current;
        object whole = args[key];
        if (whole is Vector3 w) v = w;
        else if (whole is Vector2 w2) v = new Vector3(w2.x, w2.y, current.z);
        else if (whole is Transform tr)
            v = key == "rotation" ? (local ? tr.localEulerAngles : tr.eulerAngles) : key == "scale" ? tr.localScale : (local ? tr.localPosition : tr.position);
        if (IsNumber(args["x"])) v.x = Convert.ToSingle(args["x"]);
        if (IsNumber(args["y"])) v.y = Convert.ToSingle(args["y"]);
        if (IsNumber(args["z"])) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    /// <summary>A tween given only some of "x", "y", "z" changes only those axes (another tween may move the others).</summary>
    private static Vector3 Axes(Hashtable args, string key, Vector3 tweened, Vector3 current)
    {
        if (args[key] != null) return tweened;
        return new Vector3(IsNumber(args["x"]) ? tweened.x : current.x, IsNumber(args["y"]) ? tweened.y : current.y,
            IsNumber(args["z"]) ? tweened.z : current.z);
    }

    // ---------------- easing ----------------
    private float Ease(float a, float b, float p) { return a + (b - a) * EaseValue(mEase, p); }
    private Vector3 Ease(Vector3 a, Vector3 b, float p) { return a + (b - a) * EaseValue(mEase, p); }
    private Color Ease(Color a, Color b, float p) { return a + (b - a) * EaseValue(mEase, p); }

    /// <summary>How far along the curve is at time t (0..1): 0 at the start and 1 at the end (punch: a kick that dies back to 0).</summary>
    private static float EaseValue(EaseType ease, float t)
    {
        const float BACK = 1.70158f, BACK_IN_OUT = BACK * 1.525f;
        const float PI = Mathf.PI;
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
            case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
            case EaseType.easeInQuart: return t * t * t * t;
            case EaseType.easeOutQuart: return 1f - Mathf.Pow(1f - t, 4f);
            case EaseType.easeInOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 4f) / 2f;
            case EaseType.easeInQuint: return t * t * t * t * t;
            case EaseType.easeOutQuint: return 1f - Mathf.Pow(1f - t, 5f);
            case EaseType.easeInOutQuint: return t < 0.5f ? 16f * t * t * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 5f) / 2f;
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * PI / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(t * PI / 2f);
            case EaseType.easeInOutSine: return -(Mathf.Cos(PI * t) - 1f) / 2f;
            case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInOutExpo:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
            case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
            case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
            case EaseType.easeInOutCirc:
                return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - Mathf.Pow(-2f * t + 2f, 2f)) + 1f) / 2f;
            case EaseType.easeInBack: return t * t * ((BACK + 1f) * t - BACK);
            case EaseType.easeOutBack: { float u = t - 1f; return 1f + u * u * ((BACK + 1f) * u + BACK); }
            case EaseType.easeInOutBack:
                return t < 0.5f
                    ? 4f * t * t * ((BACK_IN_OUT + 1f) * 2f * t - BACK_IN_OUT) / 2f
                    : (Mathf.Pow(2f * t - 2f, 2f) * ((BACK_IN_OUT + 1f) * (2f * t - 2f) + BACK_IN_OUT) + 2f) / 2f;
            case EaseType.easeOutBounce: return BounceOut(t);
            case EaseType.easeInBounce: return 1f - BounceOut(1f - t);
            case EaseType.easeInOutBounce: return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) / 2f : (1f + BounceOut(2f * t - 1f)) / 2f;
            case EaseType.easeInElastic:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((10f * t - 10.75f) * (2f * PI / 3f));
            case EaseType.easeOutElastic:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * (2f * PI / 3f)) + 1f;
            case EaseType.easeInOutElastic:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return t < 0.5f
                    ? -(Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * (2f * PI / 4.5f))) / 2f
                    : Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * (2f * PI / 4.5f)) / 2f + 1f;
            // iTween's own spring uses a different formula, so the values between the ends differ
            // from it, though both reach 1 at the end.
            case EaseType.spring:
                // overshoots, then settles with a damped swing
                return t >= 1f ? 1f : 1f - Mathf.Cos(t * PI * 4.5f) * Mathf.Exp(-6f * t);
            case EaseType.punch:
                return t <= 0f || t >= 1f ? 0f : Mathf.Sin(t * PI * 6f) * Mathf.Exp(-5f * t);
        }
        return t;
    }

    private static float BounceOut(float t)
    {
        const float N = 7.5625f, D = 2.75f;
        if (t < 1f / D) return N * t * t;
        if (t < 2f / D) { t -= 1.5f / D; return N * t * t + 0.75f; }
        if (t < 2.5f / D) { t -= 2.25f / D; return N * t * t + 0.9375f; }
        t -= 2.625f / D;
        return N * t * t + 0.984375f;
    }
}
