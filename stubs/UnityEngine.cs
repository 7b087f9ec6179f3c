// Stand-in for the Unity engine (not Unity): a plain object model and frame loop, only the members
// that the game's scripts call. Engine.Run plays the host's part and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o)
        {
            return !(o is null)&&!o.destroyed;
        }

        public static bool operator==(Object a,Object b)
        {
            return a ? ReferenceEquals(a,b) : !b;
        }

        public static bool operator!=(Object a,Object b)
        {
            return !(a==b);
        }

        public static void Destroy(Object obj,float t=0)
        {
            Engine.later.Add((Time.time+t,obj));
        }

        public static Object Instantiate(Object original,Vector3 position,Quaternion rotation)
        {
            // Only a GameObject can be cloned here, because the cast throws for a component, which
            // Unity accepts. The clone is also always made active, while Unity keeps the
            // original's active state.
            GameObject clone=((GameObject)original).Clone(null);
            clone.transform.position=position;
            clone.transform.rotation=rotation;
            clone.SetActive(true);
            return clone;
        }
    }

    public class GameObject:Object
    {
        internal List<Component> components=new List<Component>();
        internal bool active=true;
        public Transform transform;

        public GameObject(string name="GameObject")
        {
            this.name=name;
            transform=new Transform{gameObject=this};
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active&&(transform.parent==null||transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // OnEnable and OnDisable are never called in this stub, unlike Unity.
            active=value;
            Wake();
        }

        internal void Wake()
        {
            if(!activeInHierarchy)
                return;
            foreach(Component c in components.ToArray())
            {
                if(!c.awoken)
                {
                    c.awoken=true;
                    Engine.Call(c,"Awake");
                }
            }
            foreach(Transform child in transform.children.ToArray())
                child.gameObject.Wake();
        }

        public T AddComponent<T>() where T:Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component c=(Component)Activator.CreateInstance(type);
            c.gameObject=this;
            components.Add(c);
            Wake();
            return c;
        }

        public T GetComponent<T>() where T:Component
        {
            return components.OfType<T>().FirstOrDefault(c=>c);
        }

        public T GetComponentInChildren<T>() where T:Component
        {
            if(!activeInHierarchy)
                return null;
            T found=GetComponent<T>();
            foreach(Transform child in transform.children)
                found=found??child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public void SendMessage(string methodName,object value=null)
        {
            // A component without a method of that name is passed over silently, while Unity's
            // SendMessage logs an error by default when nothing receives it.
            foreach(Component c in components.ToArray())
                Engine.Call(c,methodName,value);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone=new GameObject(name);
            clone.active=false;
            clone.transform.parent=parent;
            clone.transform.localPosition=transform.localPosition;
            clone.transform.localScale=transform.localScale;
            clone.transform.rotation=transform.rotation;
            foreach(Component c in components.Where(c=>!(c is Transform)))
            {
                Component copy=clone.AddComponent(c.GetType());
                // Fields that refer into the original hierarchy are copied unchanged, while Unity
                // remaps such references to the matching clones.
                for(Type t=c.GetType();t!=typeof(Component);t=t.BaseType)
                    foreach(FieldInfo f in t.GetFields(BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.DeclaredOnly))
                        f.SetValue(copy,f.GetValue(c));
            }
            foreach(Transform child in transform.children)
                child.gameObject.Clone(clone.transform).active=child.gameObject.active;
            return clone;
        }
    }

    public class Component:Object
    {
        public GameObject gameObject;
        internal bool awoken,started;

        public Transform transform { get { return gameObject.transform; } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T GetComponent<T>() where T:Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T:Component
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour:Component
    {
        public bool enabled=true;
    }

    public class MonoBehaviour:Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(this,routine);
        }
    }

    public class Transform:Component
    {
        Transform parentTransform;
        internal List<Transform> children=new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale=Vector3.one;
        public Quaternion rotation;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world=position;
                parentTransform?.children.Remove(this);
                parentTransform=value;
                parentTransform?.children.Add(this);
                position=world;
            }
        }

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike Unity.
            get { return parentTransform==null?localPosition:parentTransform.position+localPosition; }
            set { localPosition=parentTransform==null?value:value-parentTransform.position; }
        }

        public Vector3 up
        {
            get
            {
                double a=rotation.eulerAngles.z*Math.PI/180;
                return new Vector3(-(float)Math.Sin(a),(float)Math.Cos(a),0);
            }
        }
    }

    public struct Vector3
    {
        public float x,y,z;

        public Vector3(float x,float y,float z=0)
        {
            this.x=x;
            this.y=y;
            this.z=z;
        }

        public static readonly Vector3 zero=new Vector3(0,0),one=new Vector3(1,1,1),right=new Vector3(1,0);

        public static Vector3 operator+(Vector3 a,Vector3 b) { return new Vector3(a.x+b.x,a.y+b.y,a.z+b.z); }
        public static Vector3 operator-(Vector3 a,Vector3 b) { return new Vector3(a.x-b.x,a.y-b.y,a.z-b.z); }
        public static Vector3 operator*(Vector3 a,float d) { return new Vector3(a.x*d,a.y*d,a.z*d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x,v.y,0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x,v.y); }

        public static Vector3 MoveTowards(Vector3 current,Vector3 target,float maxDistanceDelta)
        {
            Vector3 d=target-current;
            float length=(float)Math.Sqrt(d.x*d.x+d.y*d.y+d.z*d.z);
            return length<=maxDistanceDelta?target:current+d*(maxDistanceDelta/length);
        }

        public override string ToString()
        {
            return string.Format("({0:0.##}, {1:0.##}, {2:0.##})",x,y,z);
        }
    }

    public struct Vector2
    {
        public float x,y;

        public Vector2(float x,float y)
        {
            this.x=x;
            this.y=y;
        }

        public static readonly Vector2 zero=new Vector2(0,0),one=new Vector2(1,1);
    }

    // Plain: holds the Euler angles in degrees.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static readonly Quaternion identity;

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion{eulerAngles=euler};
        }

        public static Quaternion Slerp(Quaternion a,Quaternion b,float t)
        {
            t=Math.Clamp(t,0,1);
            // Angles are blended per component without wrapping, so z 350 to z 10 at t 0.5 gives
            // 180, where Unity's Slerp takes the short way to 0.
            return Euler(a.eulerAngles*(1-t)+b.eulerAngles*t);
        }

        public static Quaternion LookRotation(Vector3 forward,Vector3 upwards)
        {
            // Upwards is ignored and the result is only a turn about z that points the x axis
            // along forward (forward (0, 1, 0) gives 90 degrees), while Unity points the z axis
            // along forward.
            return Euler(new Vector3(0,0,(float)(Math.Atan2(forward.y,forward.x)*180/Math.PI)));
        }
    }

    public struct Color
    {
        public float r,g,b,a;

        public Color(float r,float g,float b,float a=1)
        {
            this.r=r;
            this.g=g;
            this.b=b;
            this.a=a;
        }

        public static readonly Color white=new Color(1,1,1),green=new Color(0,1,0);
    }

    public struct Rect
    {
        public float x,y,width,height;

        public Rect(float x,float y,float width,float height)
        {
            this.x=x;
            this.y=y;
            this.width=width;
            this.height=height;
        }

        public override string ToString()
        {
            return string.Format("(x:{0:0.###}, y:{1:0.###}, width:{2:0.###}, height:{3:0.###})",x,y,width,height);
        }
    }

    public class Camera:Behaviour
    {
        public Rect rect=new Rect(0,0,1,1);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // One pixel counts as one world unit, centred on the camera's position, so pixel (648,
            // 600) at the default size maps to that position; Unity uses the camera's projection
            // instead.
            return new Vector3(position.x-Screen.width*0.5f,position.y-Screen.height*0.5f,position.z)+transform.position;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; }=1296;
        public static int height { get; private set; }=1200;

        public static void SetResolution(int width,int height,bool fullscreen)
        {
            Screen.width=width;
            Screen.height=height;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }=1/60f;
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; }

        public static void LoadLevel(string name)
        {
            // Only the name is recorded; no scene loads and nothing is destroyed, unlike Unity.
            loadedLevelName=name;
        }
    }

    public class AudioClip:Object
    {
        public float length;
    }

    public class AudioSource:Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume=1;

        public void Play()
        {
        }
    }

    public class Font:Object
    {
    }

    public class Collider:Behaviour
    {
    }

    public class BoxCollider:Collider
    {
    }

    public class Renderer:Behaviour
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds=seconds;
        }
    }

    public class SpaceAttribute:Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    // The host's part, not Unity's: runs frames of 1/60 s (Start, Update, coroutines, then the
    // destroys that are due) and resets the engine between tests.
    public static class Engine
    {
        internal static List<GameObject> objects=new List<GameObject>();
        internal static List<(float at,Object obj)> later=new List<(float,Object)>();
        static List<(float at,MonoBehaviour owner,IEnumerator routine)> routines=new List<(float,MonoBehaviour,IEnumerator)>();
        static int frame;
        const float epsilon=0.0001f;

        public static void Run(float seconds)
        {
            for(int i=(int)Math.Round(seconds*60);i>0;i--)
            {
                frame++;
                Time.time=frame/60f;
                foreach(GameObject go in objects.ToArray())
                {
                    foreach(Component c in go.components.ToArray())
                    {
                        if(c is MonoBehaviour b&&b&&b.awoken&&b.enabled&&go.activeInHierarchy)
                        {
                            if(!b.started)
                            {
                                b.started=true;
                                Call(b,"Start");
                            }
                            Call(b,"Update");
                        }
                    }
                }
                // The copy is taken after the updates, so a routine started in Update that yields
                // anything but WaitForSeconds is stepped again in this same frame, while Unity
                // resumes it on the next frame.
                foreach(var r in routines.ToArray())
                {
                    if(r.at<=Time.time+epsilon&&routines.Remove(r)&&r.owner)
                        Step(r.owner,r.routine);
                }
                foreach(var d in later.ToArray())
                {
                    if(d.at<=Time.time+epsilon&&later.Remove(d))
                        Kill(d.obj);
                }
            }
        }

        public static void Reset()
        {
            foreach(GameObject go in objects.ToArray())
            {
                if(go.transform.parent==null)
                    Kill(go);
            }
            objects.Clear();
            later.Clear();
            routines.Clear();
            frame=0;
            Time.time=0;
        }

        internal static void Step(MonoBehaviour owner,IEnumerator routine)
        {
            // A yielded task (a request in flight) is waited for here, so it ends by the next frame.
            if(routine.Current is Task task)
                Task.WaitAny(task);
            if(routine.MoveNext())
                routines.Add((Time.time+(routine.Current is WaitForSeconds w?w.seconds:0),owner,routine));
        }

        static void Kill(Object obj)
        {
            if(!obj)
                return;
            if(obj is GameObject go)
            {
                foreach(Transform child in go.transform.children.ToArray())
                    Kill(child.gameObject);
                foreach(Component c in go.components.ToArray())
                    Kill(c);
                go.transform.parent=null;
                objects.Remove(go);
            }
            else if(obj is Component c)
            {
                if(c.awoken)
                    Call(c,"OnDestroy");
                c.gameObject.components.Remove(c);
            }
            obj.destroyed=true;
        }

        internal static void Call(object target,string name,object value=null)
        {
            for(Type t=target.GetType();t!=null;t=t.BaseType)
            {
                MethodInfo m=t.GetMethod(name,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.DeclaredOnly);
                if(m!=null)
                {
                    m.Invoke(target,BindingFlags.DoNotWrapExceptions,null,m.GetParameters().Length==0?null:new[]{value},null);
                    return;
                }
            }
        }
    }
}
