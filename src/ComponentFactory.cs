/*
 * Static registry holding one component per exact runtime type, so code such as CarAI can reach
 * the MotorAI through Get<MotorAI>(). Register replaces any earlier entry of the same type. Get
 * and GetGameObject log a warning and return null for unregistered types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComponentFactory{
	static Dictionary<Type,Component> component = new Dictionary<Type,Component>();
	public static T Get<T>() where T:Component{
		if(component.ContainsKey(typeof(T))){
			return component[typeof(T)] as T;
		}else{
			Debug.LogWarning("Unregistered component "+typeof(T));
			return null;
		}
	}

	public static GameObject GetGameObject<T>() where T:Component{
		if(component.ContainsKey(typeof(T))){
			return component[typeof(T)].gameObject;
		}else{
			Debug.LogWarning("Unregistered component "+typeof(T));
			return null;
		}
	}

	public static void Register(Component comp){
		component[comp.GetType()] = comp;
	}

	public static void UnRegister(Type type){
		if(component.ContainsKey(type)){
			component.Remove(type);
		}
	}
}
