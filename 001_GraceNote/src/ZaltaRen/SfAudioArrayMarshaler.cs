using System;
using System.Runtime.InteropServices;

namespace ZaltaRen
{
	public class SfAudioArrayMarshaler : ICustomMarshaler
	{
		private static SfAudioArrayMarshaler m_Marshaler = null;

		// This method gets called by interop services to create the custom marshaler.
		public static ICustomMarshaler GetInstance(String szCookie)
		{
			// One shared instance is handed out whatever the cookie is.
			if (m_Marshaler == null)
				m_Marshaler = new SfAudioArrayMarshaler();
			return m_Marshaler;
		}

		// The C# equivalent of native SAFEARRAY struct
		[StructLayout(LayoutKind.Sequential, Pack=2)]
		private struct NativeSA
		{
			public VarEnum vtElements;
			public UInt16 cDims;
			public UInt16 fFeatures;
			public UInt32 cbElements;
			public UInt32 cLocks;
			public IntPtr pvData;
			public UInt32 cElements0;
			public Int32 lLBound0;
			public UInt32 cElements1;
			public Int32 lLBound1;
			public UInt32 pad0;
			public UInt32 pad1;
			public IntPtr gch;
		}

		// The VARTYPE sits just before the SAFEARRAY header, at the start of NativeSA.
		private static readonly int HeaderOffset = (int)Marshal.OffsetOf(typeof(NativeSA), "cDims");

		public int GetNativeDataSize()
		{
			return Marshal.SizeOf(new NativeSA());
		}

		public static VarEnum TypeToVarType (Type type)
		{
			if (type == typeof(Byte))
				return VarEnum.VT_UI1;
			if (type == typeof(SByte))
				return VarEnum.VT_I1;
			if (type == typeof(Int16))
				return VarEnum.VT_I2;
			if (type == typeof(UInt16))
				return VarEnum.VT_UI2;
			if (type == typeof(Int32))
				return VarEnum.VT_I4;
			if (type == typeof(UInt32))
				return VarEnum.VT_UI4;
			if (type == typeof(Single))
				return VarEnum.VT_R4;
			if (type == typeof(Double))
				return VarEnum.VT_R8;
			if (type == typeof(Int64))
				return VarEnum.VT_I8;
			return VarEnum.VT_UNKNOWN;
		}

		public IntPtr MarshalManagedToNative(Object ManagedObj)
		{
			IntPtr pNativeData = IntPtr.Zero;
			Type type = ManagedObj.GetType();

			// Only managed arrays allowed
			if (type.IsArray == false)
				throw new System.ArgumentException("Array required.");

			// Only 1- or 2-dimensional arrays allowed
			if (type.GetArrayRank() > 2)
				throw new SafeArrayRankMismatchException("Array must be 1 or 2 dimensional.");

			// Get type of each array element
			// Limited to value types here
			Type typeElement = type.GetElementType();
			if (!typeElement.IsValueType)
				throw new SafeArrayTypeMismatchException("Array elements must be value types");

			// Get corresponding VARTYPE for array elements
			VarEnum vartype = TypeToVarType(typeElement);
			if (vartype == VarEnum.VT_UNKNOWN)
				throw new SafeArrayTypeMismatchException("Array elements of unsupported type.");

			Array array = ManagedObj as Array;

			NativeSA nativeSA = new NativeSA();

			nativeSA.cDims = (UInt16) array.Rank;
			// The array is fixed-size and carries its element VARTYPE.
			nativeSA.fFeatures = 0x80 | 0x10; // FADF_HAVEVARTYPE[0x80], FADF_FIXEDSIZE[0x10]
			nativeSA.cbElements = (UInt32) Marshal.SizeOf(typeElement); // size of element type
			nativeSA.vtElements = vartype;
			// Lower bounds stay 0, so native code indexes from zero.
			nativeSA.cElements0 = (UInt32) array.GetLength(0); // first dimension

			// If array has 2 dimensions, store size of 2nd dimension
			if (type.GetArrayRank() == 2)
			{
				nativeSA.cElements1 = (UInt32) array.GetLength(1); // second dimension
			}

			try
			{
				pNativeData = Marshal.AllocCoTaskMem(Marshal.SizeOf(nativeSA));
				// Pinning lets native code read and write the managed samples in place without a
				// copy.
				GCHandle gch = GCHandle.Alloc(array, GCHandleType.Pinned);
				nativeSA.gch = (IntPtr) gch;
				nativeSA.pvData = gch.AddrOfPinnedObject();
				// The lock count is set to 1 so the native side treats the array as locked and
				// does not resize or destroy it.
				nativeSA.cLocks = 1;
				Marshal.StructureToPtr(nativeSA, pNativeData, false);
				// Native code gets the SAFEARRAY header, which follows the element VARTYPE.
				pNativeData += HeaderOffset;
			}
			catch
			{
				// On failure nothing is left allocated or pinned, and null is returned instead of
				// the exception.
				if (pNativeData != IntPtr.Zero)
					Marshal.FreeCoTaskMem(pNativeData);
				pNativeData = IntPtr.Zero;

				GCHandle gch = (GCHandle) nativeSA.gch;
				if(gch.IsAllocated)
					gch.Free();
			}
			return pNativeData;
		}

		public void CleanUpNativeData(IntPtr pNative)
		{
			// A null pointer is skipped so a failed marshal can be cleaned up safely.
			if (pNative == IntPtr.Zero)
				return;
			pNative -= HeaderOffset;
			NativeSA nativeSA = (NativeSA) Marshal.PtrToStructure(pNative, typeof(NativeSA));
			// The handle must be freed before the memory holding it, or the array stays pinned
			// forever.
			GCHandle gch = (GCHandle) nativeSA.gch;
			if(gch.IsAllocated)
				gch.Free();
			Marshal.FreeCoTaskMem(pNative);
		}
		
		/// <summary>
		/// Only managed-to-native is supported; data comes back through the pinned array itself.
		/// </summary>
		public object MarshalNativeToManaged(IntPtr pNative)
		{
			return null;
		}
		 
		public void CleanUpManagedData(Object ManagedObj)
		{ }
	}
}
