// Stand-in for the DirectShow interop layer (namespaces DShow and DShow.Device).
// DirectShow is a Windows component that drives capture devices and renders video; this machine
// has neither it nor COM activation. This library holds only the members DirectShowCapture uses:
// it reports that DirectX is missing and finds no capture device, so DirectShowCapture stops at
// its own message with isActive false, as on a Windows machine without DirectX. The GUIDs below
// are distinct placeholders made at start-up: nothing here reaches a real filter.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DShow
{
	/// <summary>
	/// The interfaces here carry no ComImport or Guid attribute and only some of the library's
	/// methods, so no COM object could be cast to them; in the library they are declared as COM
	/// interfaces.
	/// </summary>
	public interface ISampleGrabberCB
	{
		int SampleCB(double SampleTime, IMediaSample pSample);
		int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLength);
	}

	public interface IMediaSample { }

	public interface IBaseFilter
	{
		int Stop();
		int GetClassID(out Guid pClassID);
		int QueryFilterInfo([Out] FilterInfo pInfo);
	}

	public interface IPin
	{
		int ConnectedTo(out IPin ppPin);
		int EnumMediaTypes(out IEnumMediaTypes ppEnum);
	}

	public interface IEnumMediaTypes
	{
		int Next(int cMediaTypes, [Out] AMMediaType[] ppMediaTypes, out int pcFetched);
	}

	public interface IEnumFilters
	{
		int Next(int cFilters, out IBaseFilter ppFilter, out int pcFetched);
	}

	public interface IGraphBuilder
	{
		int AddFilter(IBaseFilter pFilter, string pName);
		int RemoveFilter(IBaseFilter pFilter);
		int EnumFilters(out IEnumFilters ppEnum);
		int Connect(IPin ppinOut, IPin ppinIn);
		int Render(IPin ppinOut);
		int RenderFile(string lpcwstrFile, string lpcwstrPlayList);
		int AddSourceFilter(string lpcwstrFileName, string lpcwstrFilterName, out IBaseFilter ppFilter);
		int Disconnect(IPin ppin);
	}

	public interface ICaptureGraphBuilder2
	{
		int SetFiltergraph(IGraphBuilder pfg);
		int FindInterface(ref Guid pCategory, ref Guid pType, IBaseFilter pf, ref Guid riid, out object ppint);
		int RenderStream(Guid pCategory, Guid pType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer);
	}

	public interface IMediaControl
	{
		int Run();
		int Pause();
		int Stop();
		int StopWhenReady();
	}

	public interface IMediaEventEx
	{
		int GetEvent(out DsEvCode lEventCode, out int lParam1, out int lParam2, int msTimeout);
		int FreeEventParams(DsEvCode lEvCode, int lParam1, int lParam2);
		int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData);
	}

	public interface IVideoWindow
	{
		int put_Visible(int Visible);
		int put_AutoShow(int AutoShow);
		int put_WindowStyle(int WindowStyle);
		int put_Owner(IntPtr Owner);
		int SetWindowPosition(int Left, int Top, int Width, int Height);
	}

	public interface IMediaPosition
	{
		int get_Duration(out double pLength);
		int get_CurrentPosition(out double pllTime);
	}

	public interface ISampleGrabber
	{
		int SetOneShot(bool OneShot);
		int SetMediaType(AMMediaType pmt);
		int GetConnectedMediaType([Out] AMMediaType pmt);
		int SetBufferSamples(bool BufferThem);
		int SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback);
	}

	public interface IFileSinkFilter
	{
		int SetFileName(string pszFileName, AMMediaType pmt);
	}

	public interface IAMStreamConfig
	{
		int SetFormat(AMMediaType pmt);
		int GetFormat(out AMMediaType ppmt);
	}

	public interface IAMAnalogVideoDecoder
	{
		int get_AvailableTVFormats(out AnalogVideoStandard lAnalogVideoStandard);
		int put_TVFormat(AnalogVideoStandard lAnalogVideoStandard);
		int get_TVFormat(out AnalogVideoStandard plAnalogVideoStandard);
	}

	public interface ISpecifyPropertyPages
	{
		int GetPages(out DsCAUUID pPages);
	}

	/// <summary>
	/// This class has only four of the library's fields, so its layout does not match AM_MEDIA_TYPE
	/// as the library's does; the same holds for BitmapInfoHeader and VideoInfoHeader below.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class AMMediaType
	{
		public Guid majorType;
		public Guid subType;
		public Guid formatType;
		public IntPtr formatPtr;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct BitmapInfoHeader
	{
		public int Width;
		public int Height;
		public short BitCount;
		public int ImageSize;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class VideoInfoHeader
	{
		public long AvgTimePerFrame;
		public BitmapInfoHeader BmiHeader;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class FilterInfo
	{
		public string achName;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct DsCAUUID
	{
		public int cElems;
		public IntPtr pElems;
	}

	[Flags]
	public enum AnalogVideoStandard
	{
		None = 0,
		NTSC_M = 0x1
	}

	public enum PinDirection
	{
		Input,
		Output
	}

	public enum DsEvCode
	{
		None
	}

	public class DsHlp
	{
		public const int OATRUE = -1;
		public const int OAFALSE = 0;
	}

	public class Clsid
	{
		public static readonly Guid FilterGraph = Guid.NewGuid();
		public static readonly Guid CaptureGraphBuilder2 = Guid.NewGuid();
		public static readonly Guid video_renderer = Guid.NewGuid();
		public static readonly Guid SampleGrabber = Guid.NewGuid();
		public static readonly Guid Smart_Tee = Guid.NewGuid();
		public static readonly Guid AVI_Mux = Guid.NewGuid();
		public static readonly Guid ColorSpaceConverter = Guid.NewGuid();
		public static readonly Guid Decompressor = Guid.NewGuid();
		public static readonly Guid File_Writer = Guid.NewGuid();
		public static readonly Guid IAT_Yuv = Guid.NewGuid();
		public static readonly Guid MS_MPEG2_Video_Encoder = Guid.NewGuid();
		public static readonly Guid MS_DVD_Video_Decoder = Guid.NewGuid();
		public static readonly Guid MPEG2_Splitter = Guid.NewGuid();
	}

	public class PinCategory
	{
		public static readonly Guid Capture = Guid.NewGuid();
	}

	public class MediaType
	{
		public static readonly Guid Video = Guid.NewGuid();
	}

	public class FormatType
	{
		public static readonly Guid VideoInfo = Guid.NewGuid();
	}

	public class FilterCategory
	{
		public static readonly Guid VideoInputDevice = Guid.NewGuid();
	}

	public class MediaSubType
	{
		public static readonly Guid NONE = Guid.Empty;
		public static readonly Guid I420 = Guid.NewGuid();
		public static readonly Guid IYUV = Guid.NewGuid();
		public static readonly Guid YUYV = Guid.NewGuid();
		public static readonly Guid YUY2 = Guid.NewGuid();
		public static readonly Guid Y800 = Guid.NewGuid();
		public static readonly Guid DVSD = Guid.NewGuid();
		public static readonly Guid RGB1 = Guid.NewGuid();
		public static readonly Guid RGB4 = Guid.NewGuid();
		public static readonly Guid RGB8 = Guid.NewGuid();
		public static readonly Guid RGB565 = Guid.NewGuid();
		public static readonly Guid RGB555 = Guid.NewGuid();
		public static readonly Guid RGB24 = Guid.NewGuid();
		public static readonly Guid RGB32 = Guid.NewGuid();
		public static readonly Guid Avi = Guid.NewGuid();
		public static readonly Guid Asf = Guid.NewGuid();
		public static readonly Guid MPEG1System = Guid.NewGuid();
	}

	public class DsUtils
	{
		/// <summary>No DirectX on this machine.</summary>
		public static bool IsCorrectDirectXVersion()
		{
			return false;
		}

		public static void FreeAMMediaType(AMMediaType mediaType)
		{
			if (mediaType != null && mediaType.formatPtr != IntPtr.Zero)
			{
				Marshal.FreeCoTaskMem(mediaType.formatPtr);
				mediaType.formatPtr = IntPtr.Zero;
			}
		}

		/// <summary>No filter here has pins: ppPin is null and the call fails (E_FAIL).</summary>
		public static int GetPin(IBaseFilter filter, PinDirection dirrequired, int num, out IPin ppPin)
		{
			ppPin = null;
			// filter, dirrequired and num are ignored, whereas the library enumerates the filter's
			// pins and returns the num-th pin of the requested direction.
			return unchecked((int)0x80004005);
		}

		/// <summary>There is no filter whose dialog could be shown.</summary>
		public static bool ShowCapPinDialog(ICaptureGraphBuilder2 bld, IBaseFilter flt, IntPtr hwnd, string title)
		{
			return false;
		}

		public static bool ShowTunerPinDialog(ICaptureGraphBuilder2 bld, IBaseFilter flt, IntPtr hwnd, string title)
		{
			// Returns false without using any argument, as the crossbar method below does; the
			// library looks for the matching interface on flt and shows its property pages.
			return false;
		}

		public static bool ShowCrossbarDialog(ICaptureGraphBuilder2 bld, IBaseFilter flt, IntPtr hwnd, string title)
		{
			return false;
		}
	}
}

namespace DShow.Device
{
	public class DsDev
	{
		/// <summary>This machine has no capture device: devs is empty and the answer false.</summary>
		public static bool GetDevicesOfCat(Guid cat, out ArrayList devs)
		{
			// cat is ignored; the library lists the devices registered in that category.
			devs = new ArrayList();
			return false;
		}
	}

	public class DsDevice : IDisposable
	{
		public IMoniker Mon;

		public void Dispose()
		{
			if (Mon != null)
				Marshal.ReleaseComObject(Mon);
			Mon = null;
		}
	}
}
