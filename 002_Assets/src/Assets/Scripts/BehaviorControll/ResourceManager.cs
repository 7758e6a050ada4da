/*
 * Loads numbered assets from Resources into arrays sized by the caller, and frees audio and sprite
 * memory held by a hierarchy. Every loader builds the path as path + name + "_" + index, so the
 * path must end with any separator it needs; for example, Audio/ and step give Audio/step_0,
 * Audio/step_1 and so on.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;

namespace myClasses
{
    public class ResourceManager : MonoBehaviour
    {
        public static void UnloadAllAudioInPrefab(GameObject prefab)
        {
            // Passing true includes components on inactive objects.
            Component[] allComponents = prefab.GetComponentsInChildren<Component>(true);
            foreach(Component component in allComponents) //Iterate over all components in prefab
            {
                if(!(component is Transform) && !(component is SpriteRenderer)) //Exclude transform and sprite components (will be unloaded)
                {
                    if(component != null) //Compnents are vaild
                    {
                        // Only public fields, instance or static, are seen; private or
                        // [SerializeField] fields are skipped.
                        var fields = component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
                        if(fields != null)
                        {
                            foreach(var fieldInfo in fields) //Iterate over all fields in component
                            {
                                var fieldValue = fieldInfo.GetValue(component);
                                // The runtime type must be exactly AudioClip[], so a single
                                // AudioClip field or a List of clips is not unloaded.
                                if(fieldValue != null && fieldValue.GetType() == typeof(AudioClip[])) //All Audio[] are unloaded 
                                {
                                    var audioArray = fieldValue as AudioClip[];
                                    foreach(var audio in audioArray) //Iterate over array content
                                    {
                                        if(audio != null)
                                        {
                                            // UnloadAudioData frees the clip's sample data, while
                                            // the clip object stays and its data can be loaded
                                            // again.
                                            var myAudioData = audio.UnloadAudioData();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        public static void UnloadSpriteRecursive(Transform t)
        {
            for(int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i); //Get child transform
                // Recursion runs before the child's own sprite is handled, so deeper sprites go
                // first, and the sprite on t itself is never unloaded.
                UnloadSpriteRecursive(child);
                SpriteRenderer renderer = child.GetComponent<SpriteRenderer>(); //Unload all sprites
                if(renderer)
                {
                    Resources.UnloadAsset(renderer.sprite);
                }
            }
        }
        public static void LoadSound(string clipName, string clipPath, AudioClip[] clipCollection)
        {
            for(int i = 0; i < clipCollection.Length; i++)
            {
                // The array length sets how many clips are requested; a missing or wrongly typed
                // asset leaves null in its slot.
                clipCollection[i] = Resources.Load(clipPath + string.Empty + clipName + "_" + i) as AudioClip;
            }
        }
        public static void LoadTextures(string textureName, string texturePath, Texture2D[] textureCollection)
        {
            for(int i = 0; i < textureCollection.Length; i++)
            {
                textureCollection[i] = Resources.Load(texturePath + string.Empty + textureName + "_" + i) as Texture2D;
            }
        }
        public static void LoadSprites(string spriteName, string spritePath, Sprite[] spriteCollection)
        {
            for(int i = 0; i < spriteCollection.Length; i++)
            {
                spriteCollection[i] = Resources.Load<Sprite>(spritePath + string.Empty + spriteName + "_" + i);
            }
        }
        public static void LoadTransforms(string spriteName, string spritePath, Transform[] spriteCollection)
        {
            for(int i = 0; i < spriteCollection.Length; i++)
            {
                // Loads the prefab's Transform asset without instantiating it.
                spriteCollection[i] = Resources.Load<Transform>(spritePath + string.Empty + spriteName + "_" + i);
            }
        }
        public static IEnumerator SendLoadRequests<TypeParam>(string spriteName, string spritePath, TypeParam[] spriteCollection) where TypeParam : Object
        {
            ResourceRequest[] requests = new ResourceRequest[spriteCollection.Length];
            for(int i = 0; i < spriteCollection.Length; i++)
            {
                requests[i] = Resources.LoadAsync(spritePath + string.Empty + spriteName + "_" + i, typeof(TypeParam));
            }

            // Polls once per fixed step until every request is done; with an empty array, Any is
            // false at once and nothing waits.
            while(System.Linq.Enumerable.Any(requests, (request)=>
            {
                return !request.isDone;
            }))
            {
                yield return new WaitForFixedUpdate();
            }
            for(int i = 0; i < spriteCollection.Length; i++)
            {
                // Slots are filled only after all loads finish, so the array keeps its old
                // contents while the coroutine waits.
                spriteCollection[i] = requests[i].asset as TypeParam;
            }
        }
    }
}
