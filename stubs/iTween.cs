// Stand-in for the iTween tweening plug-in: PunchPosition and ShakeRotation move an object over a time and bring it back.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 amount, applied;
    float duration, elapsed;
    bool shake, running;

    /// <summary>Pairs of key, value into a table.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves the object out by x, y, z and back over "time" seconds (default 1).</summary>
    public static void PunchPosition(GameObject target, Hashtable args)
    {
        var amount = new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f));
        Begin(target, amount, Number(args, "time", 1f), false);
    }

    /// <summary>Shakes the object's rotation by up to amount degrees, fading out over time seconds.</summary>
    public static void ShakeRotation(GameObject target, Vector3 amount, float time)
    {
        Begin(target, amount, time, true);
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback;
    }

    static void Begin(GameObject target, Vector3 amount, float time, bool shake)
    {
        var tween = target.GetComponent<iTween>();
        if (tween == null) tween = target.AddComponent<iTween>();
        if (tween.running) tween.Apply(Vector3.zero);
        tween.amount = amount;
        tween.duration = time;
        tween.shake = shake;
        tween.elapsed = 0f;
        tween.running = true;
        tween.enabled = true;
    }

    void Update()
    {
        if (!running) return;
        elapsed += Time.deltaTime;
        if (elapsed >= duration)
        {
            Apply(Vector3.zero);
            running = false;
            enabled = false;
            return;
        }
        float t = elapsed / duration;
        // Punch: out and back once. Shake: six swings that fade out.
        float k = shake ? Mathf.Sin(t * Mathf.PI * 12f) * (1f - t) : Mathf.Sin(t * Mathf.PI);
        Apply(amount * k);
    }

    // Moves from the offset now applied to the given one, so other moves made meanwhile are kept.
    void Apply(Vector3 offset)
    {
        Vector3 step = offset - applied;
        applied = offset;
        if (shake) transform.Rotate(step);
        else transform.localPosition = transform.localPosition + step;
    }
}
