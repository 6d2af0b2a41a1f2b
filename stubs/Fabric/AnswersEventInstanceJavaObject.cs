// Stands in for Fabric Answers' wrapper of one Java event object, which the game's shared
// Answers instance hands to the Android bridge.
using UnityEngine;

namespace Fabric.Answers.Internal
{
    public class AnswersEventInstanceJavaObject
    {
        public AndroidJavaObject javaObject;
    }
}
