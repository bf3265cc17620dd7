/*
 * Lets JsonUtility read and write a bare array by wrapping it in an object whose single field,
 * Info, holds it, so the JSON has the form {"Info":[...]}.
 */
using UnityEngine;

public static class JsonHelper
{
    public static T[] FromJson<T>(string json){
		Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
		return wrapper.Info;
	}

    public static string ToJson<T>(T[] array){
		Wrapper<T> wrapper = new Wrapper<T>();
		wrapper.Info = array;
		return JsonUtility.ToJson(wrapper);
	}

    [System.Serializable]
	private class Wrapper<T>{
		public T[] Info;
	}
}
