// Stand-in for the iTween animation library: moves, rotates and scales objects over time as a component that removes itself when done.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    // One animated property: linear in time from 'from' to 'to' over 'time' seconds.
    private class Track
    {
        public Vector3 from;
        public Vector3 to;
        public float time;
        public float elapsed;
        public LoopType loop;
        public bool backward;

        public Track(Vector3 from, Vector3 to, float time, LoopType loop)
        {
            this.from = from;
            this.to = to;
            this.time = time;
            this.loop = loop;
        }

        // Moves the track on by dt; returns the factor (0..1 from 'from' to 'to') and whether it has ended.
        public float Advance(float dt, out bool ended)
        {
            ended = false;
            if (time <= 0f)
            {
                ended = true;
                return 1f;
            }
            elapsed += dt;
            if (elapsed >= time)
            {
                switch (loop)
                {
                    case LoopType.none:
                        ended = true;
                        return 1f;
                    case LoopType.loop:
                        elapsed %= time;
                        break;
                    case LoopType.pingPong:
                        int halves = (int)(elapsed / time);
                        elapsed -= halves * time;
                        if (halves % 2 == 1)
                            backward = !backward;
                        break;
                }
            }
            float f = elapsed / time;
            return backward ? 1f - f : f;
        }
    }

    // The component animating each object (one per object, holding a move, a rotation and a scale).
    private static readonly Dictionary<GameObject, iTween> running = new Dictionary<GameObject, iTween>();

    private Track move;
    private Track rotate;
    private Track scale;
    private bool finished;
    private GameObject owner;

    // Moves the object to a world position over 'time' seconds; replaces a move running there.
    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        For(target).move = new Track(target.transform.position, position, time, LoopType.none);
    }

    // Turns the object to world Euler angles over 'time' seconds; replaces a rotation running there.
    public static void RotateTo(GameObject target, Vector3 eulerAngles, float time)
    {
        For(target).rotate = new Track(target.transform.eulerAngles, eulerAngles, time, LoopType.none);
    }

    // Scales the object (local scale) as the arguments say: "scale" (Vector3, the target), "time"
    // (seconds, default 1), "loopType" (iTween.LoopType, default none; loop and pingPong go on until the
    // object is destroyed). Keys are read regardless of case. Replaces a scale running there.
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Vector3 to = target.transform.localScale;
        float time = 1f;
        LoopType loop = LoopType.none;
        foreach (DictionaryEntry entry in args)
        {
            switch (entry.Key.ToString().ToLowerInvariant())
            {
                case "scale":
                    to = (Vector3)entry.Value;
                    break;
                case "time":
                    time = Convert.ToSingle(entry.Value);
                    break;
                case "looptype":
                    loop = (LoopType)entry.Value;
                    break;
            }
        }
        For(target).scale = new Track(target.transform.localScale, to, time, loop);
    }

    // One smoothing step, at once, toward a world position: the part dt / time of the way.
    public static void MoveUpdate(GameObject target, Vector3 position, float time)
    {
        Transform t = target.transform;
        t.position = Vector3.Lerp(t.position, position, Step(time));
    }

    // One smoothing step, at once, toward world Euler angles: the part dt / time of the turn.
    public static void RotateUpdate(GameObject target, Vector3 eulerAngles, float time)
    {
        Transform t = target.transform;
        t.rotation = Quaternion.Slerp(t.rotation, Quaternion.Euler(eulerAngles), Step(time));
    }

    private static float Step(float time)
    {
        return time > 0f ? Mathf.Clamp01(Time.deltaTime / time) : 1f;
    }

    private static iTween For(GameObject target)
    {
        iTween tween;
        if (running.TryGetValue(target, out tween) && tween != null && !tween.finished)
            return tween;
        tween = target.AddComponent<iTween>();
        tween.owner = target;
        running[target] = tween;
        return tween;
    }

    private void Update()
    {
        if (finished)
            return;
        float dt = Time.deltaTime;
        bool ended;
        if (move != null)
        {
            float f = move.Advance(dt, out ended);
            transform.position = ended ? move.to : Vector3.Lerp(move.from, move.to, f);
            if (ended)
                move = null;
        }
        if (rotate != null)
        {
            float f = rotate.Advance(dt, out ended);
            Quaternion to = Quaternion.Euler(rotate.to);
            transform.rotation = ended ? to : Quaternion.Slerp(Quaternion.Euler(rotate.from), to, f);
            if (ended)
                rotate = null;
        }
        if (scale != null)
        {
            float f = scale.Advance(dt, out ended);
            transform.localScale = ended ? scale.to : Vector3.Lerp(scale.from, scale.to, f);
            if (ended)
                scale = null;
        }
        if (move == null && rotate == null && scale == null)
        {
            finished = true;
            Forget();
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        Forget();
    }

    private void Forget()
    {
        iTween tween;
        if ((object)owner != null && running.TryGetValue(owner, out tween) && ReferenceEquals(tween, this))
            running.Remove(owner);
    }
}
