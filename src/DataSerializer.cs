/*
 * Saves any serializable object to a file with BinaryFormatter and reads it back, casting the
 * result to the requested type. Reading attaches a binder that checks every type name in the
 * stream before it is bound. A rejected type makes loading fail with a SerializationException
 * instead of creating that type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;

public static class DataSerializer {
	
	public static void WriteBinaryFile<T>(T savings, string path) {
		// FileMode.Create replaces any existing file at the path.
		using(Stream stream = File.Open(path, FileMode.Create)) {
			BinaryFormatter bFormatter = new BinaryFormatter();
			bFormatter.Serialize(stream, savings);
		}
	}

	public static T ReadBinaryFile<T>(string path) {
		using(Stream stream = File.Open(path, FileMode.Open)) {
		BinaryFormatter bFormatter = new BinaryFormatter();
			bFormatter.Binder = new SaveDataBinder(typeof(DataSerializer).Assembly);
			return (T) bFormatter.Deserialize(stream);
		}
	}

	// only lets save data types through, no delegates or foreign assemblies
	private sealed class SaveDataBinder : SerializationBinder {
		private readonly Assembly dataAssembly;

		public SaveDataBinder(Assembly dataAssembly) {
			this.dataAssembly = dataAssembly;
		}

		public override Type BindToType(string assemblyName, string typeName) {
			// The name arrives in two parts, so it is joined back into an assembly-qualified name.
			// An unknown type yields null and is rejected below.
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if(type == null
				|| typeof(Delegate).IsAssignableFrom(type)
				|| type.FullName == "System.DelegateSerializationHolder"
				|| !(type.Assembly == dataAssembly
					|| type.Assembly == typeof(object).Assembly
					|| type.Assembly == typeof(LinkedList<>).Assembly)) {
				throw new SerializationException("Type is not allowed in save data: " + typeName);
			}
			return type;
		}
	}
}
