// Stand-in for UnityEngine.AndroidJavaObject: a Java object on the phone; a plain one answers nothing.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        protected string className { get; private set; }

        public virtual void Call(string methodName, params object[] args)
        {
        }

        public virtual ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return default(ReturnType);
        }

        public override string ToString()
        {
            return className;
        }
    }
}
