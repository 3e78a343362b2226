/*
 * Wraps a DirectShow filter graph in a hidden form, either as a live capture from a video input
 * device or as playback of an AVI/MPG file. Setup runs in a fixed order: GetInterfaces creates the
 * COM objects, then link_filters wires them, then SetupGraph2 sizes the frame buffer, then
 * SetupVideoWindow attaches the preview and registers this object as the sample grabber callback.
 * In live mode each frame reaches BufferCB on a streaming thread, which raises GetNewFram, counts
 * down recording frames and throttles copies into frameArray. OnCaptureDone, run on the form's
 * thread, turns the latest copy into a Bitmap. capturedFlag passes between the two threads as the
 * handoff, and the file writer branch is joined and split off at the Smart Tee while the graph is
 * stopped.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Threading;
using DShow;
using DShow.Device;

namespace b_IxviVan
{
	/// <summary>
	/// DirectShowのCa法が含まNたライブラリです。
	/// </summary>
	public class DirectShowCapture : Form, DShow.ISampleGrabberCB
	{
		/// <Summary>子Window属性</Summary>
		private const int WS_CHILD = 0x40000000;
		/// <Summary>WS_CLIPCHILDREN.</Summary>
		private const int WS_CLIPCHILDREN = 0x02000000;

		/// <summary>
		/// WM_APP + 1, the private window message that the graph manager posts to this form's
		/// handle when graph events are queued (set in SetupVideoWindow).
		/// </summary>
		public const int WM_GRAPHNOTIFY = 0x00008000 + 1;

		/// <summary>
		/// Set true only when the constructor finishes all of InitVideo; any failure leaves it
		/// false and shows a message instead of throwing.
		/// </summary>
		private bool active;
		/// <summary>
		/// Handoff flag between threads: true means BufferCB may copy a new frame, and BufferCB
		/// sets it false until OnCaptureDone's finally block sets it true again.
		/// </summary>
		private bool capturedFlag;
		/// <summary>
		/// Set after each successful Bitmap build; callers poll isUpdated and may reset it, and
		/// StartGrabber clears it.
		/// </summary>
		private bool updatedFlag;

		/// <summary>
		/// Entries returned by DsDev for the video input category; the constructor picks one by
		/// index, and CloseInterfaces disposes every entry.
		/// </summary>
		private ArrayList captureDevices;
		internal DShow.IBaseFilter captureFilter;				// CapDevイベントインタフェース
		private DShow.IGraphBuilder graphBuilder;			// フィルタグラフマネージャインタフェース
		private DShow.IVideoWindow videoWindow;				// ビデオウィンドウコントロールインタフェース
		private DShow.IMediaControl mediaControl;			// メディアコントロールインタフェース
		private DShow.IMediaEventEx mediaEvent;				// メディアイベントインタフェース
		internal DShow.ICaptureGraphBuilder2 captureGraphBuilder;	// キャプチャグラフビルダインタフェース
		private DShow.ISampleGrabber sampleGrabber;			// サンプルグラバインタフェース
		
		private DShow.IBaseFilter grabFilter; 				// サンプルグラバ
		private DShow.IBaseFilter TeeFilter;				// Tee Filter
		private DShow.IBaseFilter renderer;				// Video Renderer
		private DShow.IBaseFilter multiplexer;				// AVI Multiplexer
		private DShow.IBaseFilter decompressor;
		private DShow.IBaseFilter colorconverter;
		private DShow.IBaseFilter MPEG2encoder;
		private DShow.IBaseFilter MPEG2splitter;
		private DShow.IBaseFilter VDVdecoder;
		private DShow.IBaseFilter FileWriter;
		private DShow.IBaseFilter IAT_Yuv;
		private DShow.IFileSinkFilter sinkfilter;
		private bool Replay;								// Replay flag

		/// <summary>
		/// Format of the grabber's connected pin, read in SetupGraph2; StartGrabber reads ImageSize
		/// from it again.
		/// </summary>
		private DShow.VideoInfoHeader videoInfoHeader;

		private byte[] frameArray;							// イメージ格納用配列
		private Bitmap bitmap;								// キャプチャイメージBITMAP
		private DShow.ISpecifyPropertyPages specifyPropertyPages;
		private Thread propertyThread = null;
		/// <summary>
		/// Control whose window owns the video renderer's output; ResizeVideoWindow fits the video
		/// to its client area.
		/// </summary>
		private Control monitor;
		private int m_videoWidth = 0;						// 画像の幅
		private int m_videoHeight = 0;						// 画像の高さ
		/// <summary>
		/// Bytes per pixel (BitCount / 8), e.g. 24-bit RGB gives 3.
		/// </summary>
		private int m_length = 0;
		/// <summary>
		/// Bytes per row as width * bytes per pixel with no padding, e.g. 640 * 3 = 1920;
		/// OnCaptureDone only accepts widths that are multiples of 4, so this matches the DIB row
		/// size.
		/// </summary>
		private int m_stride = 0;

		/// <summary>
		/// Index into captureDevices of the device to open.
		/// </summary>
		private int videoNum;
		/// <summary>
		/// Output file for recording, or input file in replay mode; the extension (.avi or .mpg)
		/// picks the filter chain, and unlink_aviwriter resets it to "".
		/// </summary>
		private string AVI_file = "";

		/// <summary>
		/// Raised from BufferCB on the streaming thread for every frame, with the grabber's raw
		/// buffer, which is only valid for the duration of the call.
		/// </summary>
		public event CaptureCompletedEventpreHandler GetNewFram;
		public delegate void CaptureCompletedEventpreHandler(IntPtr pBuffer, int BufferLength);
		/// <summary>
		/// Raised on the form's thread with this object's own Bitmap, which is disposed when the
		/// next frame arrives, so a handler that keeps the image must copy it.
		/// </summary>
		public event CaptureCompletedEventHandler CaptureCompleted;
		public delegate void CaptureCompletedEventHandler(Bitmap b);
		/// <summary>
		/// Raised from the streaming thread when Framecount reaches zero during recording, after
		/// the graph has been paused.
		/// </summary>
		public event AVICompletedEventHandler AVICompleted;
		public delegate void AVICompletedEventHandler();

		/// <summary>
		/// TickCount value at or after which the next frame may be copied; compared by subtraction
		/// so the check still works when TickCount wraps.
		/// </summary>
		private int nextcap;
		/// <summary>
		/// Cleared when the MPEG-2 encoder, DVD decoder or MPEG-2 splitter cannot be created; .mpg
		/// recording and playback are then skipped.
		/// </summary>
		private bool MPEG2available = true;
		private string sformat;
		private int iWidth;
		private int iHeight;
		private double iFrameRate;
		/// <summary>
		/// Minimum milliseconds between frames passed to CaptureCompleted; 0 lets every frame
		/// through, limited only by capturedFlag.
		/// </summary>
		private int capturetick = 0;
		private double duration;
		private double currentposition;
		/// <summary>
		/// Frames still to record; while captureing is set, BufferCB counts it down, and when it
		/// reaches 0 recording stops. A value of 0 or less at the start means no limit.
		/// </summary>
		private int Frame_count = 0;
		/// <summary>
		/// True between AVI_capture_start(true) and (false); only then does BufferCB count
		/// Frame_count down.
		/// </summary>
		private bool captureing = false;
		public bool MPEG2
		{
			get { return MPEG2available;}
		}
		public int Framecount
		{
			get 
			{ 
				return Frame_count;
			}
			set
			{
				Frame_count = value;
			}
		}
		public string AVIfilename
		{
			get { return AVI_file; }
			set
			{
				AVI_file = value;
			}
		}

		main pForm;
		private DsDevice device;
		/// <summary>
		/// Live capture constructor: no output file and no replay, so the graph is built around the
		/// device at index num.
		/// </summary>
		public DirectShowCapture(main form, Control monitor, int num, string format, double FrameRate, int Width, int Height)
		{
			AVI_file = "";
			Replay = false;
			pForm = form;
			constructor(monitor, num, format, FrameRate, Width, Height);
		}
		/// <summary>
		/// With replay true, AVIfilename is played back instead of a device being opened; with
		/// replay false it is the file that AVI_capture(true) will record to.
		/// </summary>
		public DirectShowCapture(main form, Control monitor, int num, string format, double FrameRate, int Width, int Height, string AVIfilename, bool replay)
		{
			AVI_file = AVIfilename;
			Replay = replay;
			pForm = form;
			constructor(monitor, num, format, FrameRate, Width, Height);
		}

		/// <summary>
		/// Shared body of both constructors. pForm must be set first, because every failure path
		/// reports through pForm.LC.
		/// </summary>
		private void constructor(Control monitor, int num, string format, double FrameRate, int Width, int Height)
		{
			active = false;
			this.monitor = monitor;
			this.videoNum = num;
			sformat = format;
			iFrameRate = FrameRate;
			iWidth = Width;
			iHeight = Height;
			
			if (!DsUtils.IsCorrectDirectXVersion())
			{
				pForm.LC.MessageBox_Show("このソフトにはDirectX ver 8.1以上が必要です。");
				return;
			}
			
			device = null;
			// In replay mode device stays null, and CreateCaptureDevice and InitVideo both treat
			// that as the file case.
			if (!Replay)
			{
				if (DsDev.GetDevicesOfCat(FilterCategory.VideoInputDevice, out captureDevices) == false) {	// 利用可能ビデオキャプチャデバイスの取得
					pForm.LC.MessageBox_Show("利用可能なキャプチャデバイスが見つかりません。");
					return;
				}
				// An index past the list's end throws ArgumentOutOfRangeException here, which is
				// not caught in this method.
				device = (DsDevice)(captureDevices[ videoNum]);	// Real Video
				if (device == null) {
					pForm.LC.MessageBox_Show("デバイスが見つかりません。");
					return;
				}
			}
			if (InitVideo(device) == false){
				pForm.LC.MessageBox_Show("DirectShowの初期化に失敗しました。");
				return;
			}
			// Reached only if every setup stage succeeded, so isActive tells callers whether the
			// other members can be used.
			active = true;
		}
		/// <summary>
		/// Release the resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed cleanup only when disposing: the property thread is aborted before the COM
			// graph it could touch is released.
			if (disposing)
			{
				if (propertyThread != null) {
					propertyThread.Abort();
					propertyThread = null;
				}
				CloseInterfaces();
				if (frameArray != null){
					frameArray = null;
				}
				if (bitmap != null){
					bitmap.Dispose();
				}
            }
			// Errors from the base Form dispose are swallowed, so the COM release above is never
			// undone by a throw here.
			try {
				base.Dispose(disposing);
			}
			catch {}
		}
		#region COM Capture
		/// <summary>
		/// 指dしたキャプチャデバイスをオ`プンし引用{整を行います。
		/// </summary>
		private bool InitVideo(DsDevice Device)
		{
			// Runs the four setup stages in order; each needs the objects created by the one
			// before it, and the first failure returns false without further cleanup.
			try
			{
				if (CreateCaptureDevice(Device) == false)
				{
					return false;
				}
				if (GetInterfaces() == false)					// インタフェース参照の取得
				{
					return false;
				}
				if (SetupGraph(AVI_file, Replay) == false)				// フィルタグラフの構成
				{
					return false;
				}
				if (SetupVideoWindow() == false)
				{
					return false;
				}

				int hr;
				// Only a live graph is started here; a replay graph is left stopped until
				// AVI_replay_start(true).
				if (Device != null)
				{
					hr = mediaControl.Run();					// フィルタグラフをU行させるメソッド
					MThrow(hr);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Restarts the graph and then re-reads the grabber's negotiated format, so frame sizes are
		/// refreshed after a reconnect. The int result of SetupGraph2 is not checked.
		/// </summary>
		public bool run()
		{
			try
			{
				mediaControl.Run();					// フィルタグラフをU行させるメソッド
				SetupGraph2();
				return true;
			}
			catch
			{
				return false;
			}
		}
		public bool stop()
		{
			try
			{
				// StopWhenReady first cues the filters so a still frame can be shown, then stops.
				mediaControl.StopWhenReady();
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// キャプチャデバイスのキャプチャフィルタをO定します。
		/// </summary>
		private bool CreateCaptureDevice(DsDevice Device)
		{
			// In replay mode no device filter is needed, so this counts as success.
			if (Replay == true)
				return true;
			if (Device == null)
				return false;

			System.Guid iid;
			object comObj = null;
			try
			{
				iid = typeof(DShow.IBaseFilter).GUID;
				// Binds the device moniker to its filter object; the cast to ISpecifyPropertyPages
				// after it throws if the filter has no property pages, and then this method
				// returns false.
				Device.Mon.BindToObject(null, null, ref iid, out comObj);
				captureFilter = (DShow.IBaseFilter) comObj;
				specifyPropertyPages = (DShow.ISpecifyPropertyPages) captureFilter;
				// comObj is cleared after the cast so the finally block only releases it when
				// binding or casting failed.
				comObj = null;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
			finally {
				release_object(comObj);
			}
		}
		public bool GetDevicesOfCat(System.Guid cat, out ArrayList devs)
		{
			return DsDev.GetDevicesOfCat(cat, out devs);
		}

		/// <summary>
		/// Reads the capture pin's current format into the ref arguments. The frame rate comes from
		/// AvgTimePerFrame in 100 ns units, e.g. 333333 gives 10000000 / 333333 ≈ 30.0 fps; an
		/// unknown subtype gives "".
		/// </summary>
		public bool getStreamConfig(ref string format, ref double iFrameRate, ref int iWidth, ref int iHeight)
		{
			int hr;
			object o;
			AMMediaType mediaType = new AMMediaType();
			DShow.IAMStreamConfig streamConfig = null;
			System.Guid cat = PinCategory.Capture;
			System.Guid type = MediaType.Video;
			System.Guid iid = typeof(IAMStreamConfig).GUID;
			// FindInterface looks up IAMStreamConfig on the capture filter's capture-category
			// video pin; a failure HRESULT throws from here, outside the try block, to the caller.
			hr = captureGraphBuilder.FindInterface(ref cat, ref type, captureFilter, ref iid, out o);
			MThrow(hr);
			streamConfig = (IAMStreamConfig) o;
			if (streamConfig == null)
				return false;
			try
			{
				hr = streamConfig.GetFormat(out mediaType);
				MThrow(hr);
				VideoInfoHeader vih = new VideoInfoHeader();
				Marshal.PtrToStructure(mediaType.formatPtr, vih);
				format = getMediaSubTypeString(mediaType.subType);
				iFrameRate = 10000000.0 / vih.AvgTimePerFrame;
				iWidth = vih.BmiHeader.Width;
				iHeight = vih.BmiHeader.Height;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
			finally {
				DsUtils.FreeAMMediaType(mediaType);
				mediaType = null;
				release_object(streamConfig);
			}
		}
		/// <summary>
		/// Changes only the fields given as positive values, e.g. iFrameRate 30 sets
		/// AvgTimePerFrame to (long)(10000000 / 30) = 333333, and 0 keeps the device's current
		/// rate. A format string not found by getMediaSubTypeGuid skips the change entirely and
		/// still returns true.
		/// </summary>
		public bool setStreamConfig(string format, double iFrameRate, int iWidth, int iHeight)
		{
			int hr;
			object o;
			DShow.AMMediaType mediaType = new AMMediaType();
			DShow.IAMStreamConfig streamConfig = null;
			System.Guid cat = PinCategory.Capture;
			System.Guid type = MediaType.Video;
			System.Guid iid = typeof(IAMStreamConfig).GUID;
			hr = captureGraphBuilder.FindInterface(ref cat, ref type, captureFilter, ref iid, out o);
			MThrow(hr);
			streamConfig = (IAMStreamConfig) o;
			if (streamConfig == null)
				return false;

			try
			{
				// Starts from the pin's current format, so fields that are not overwritten keep
				// the device's own values.
				hr = streamConfig.GetFormat(out mediaType);
				MThrow(hr);
				VideoInfoHeader vih = new VideoInfoHeader();
				Marshal.PtrToStructure(mediaType.formatPtr, vih);
				System.Guid sub = getMediaSubTypeGuid(format);
				if(sub!=MediaSubType.NONE) {
					mediaType.subType = sub;
					if (iFrameRate > 0)
						vih.AvgTimePerFrame = (long)(10000000 / iFrameRate);
					if (iWidth > 0)
					{
						vih.BmiHeader.Width = iWidth;
					}
					if (iHeight > 0)
						vih.BmiHeader.Height = iHeight;
					
					// Writes the edited header back into the same unmanaged format block; false
					// means the block's old contents are not freed first.
					Marshal.StructureToPtr(vih, mediaType.formatPtr, false);
					
					hr = streamConfig.SetFormat(mediaType);
					MThrow(hr);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
			finally {
				DsUtils.FreeAMMediaType(mediaType);
				mediaType = null;
				release_object(streamConfig);
			}
		}
		/// <summary>
		/// Switches an analog decoder to NTSC_M when it supports it and is not already set to it,
		/// and returns the standard in effect. It returns None when the pin has no
		/// IAMAnalogVideoDecoder.
		/// </summary>
		public AnalogVideoStandard getAnalogVideo()
		{
			int hr;
			object o;
			DShow.AnalogVideoStandard avs;
			DShow.AnalogVideoStandard current = DShow.AnalogVideoStandard.None;
			DShow.IAMAnalogVideoDecoder decoder;
			System.Guid cat = PinCategory.Capture;
			System.Guid type = MediaType.Video;
			System.Guid iid = typeof(IAMAnalogVideoDecoder).GUID;
			hr = captureGraphBuilder.FindInterface(ref cat,
				ref type, captureFilter,
				ref iid, out o);
			if (hr == 0)
			{
				decoder = (IAMAnalogVideoDecoder) o;
				// The HRESULTs of these decoder calls are not checked; avs and current keep
				// whatever the calls return.
				hr = decoder.get_AvailableTVFormats(out avs);
				hr = decoder.get_TVFormat(out current);
				if (current != DShow.AnalogVideoStandard.NTSC_M) {
					if ((avs & DShow.AnalogVideoStandard.NTSC_M) != 0) {
						current = DShow.AnalogVideoStandard.NTSC_M;
						hr = decoder.put_TVFormat(current);
					}
				}
			}
			return current;
		}
		/// <summary>
		/// True for the same fifteen subtypes that getMediaSubTypeString can name.
		/// </summary>
		private bool validcauuid(System.Guid guid)
		{
			if (guid.Equals(MediaSubType.I420))
				return true;
			if (guid.Equals(MediaSubType.IYUV))
				return true;
			if (guid.Equals(MediaSubType.YUYV))
				return true;
			if (guid.Equals(MediaSubType.DVSD))
				return true;
			if (guid.Equals(MediaSubType.RGB1))
				return true;
			if (guid.Equals(MediaSubType.RGB4))
				return true;
			if (guid.Equals(MediaSubType.RGB8))
				return true;
			if (guid.Equals(MediaSubType.RGB565))
				return true;
			if (guid.Equals(MediaSubType.RGB555))
				return true;
			if (guid.Equals(MediaSubType.RGB24))
				return true;
			if (guid.Equals(MediaSubType.RGB32))
				return true;
			if (guid.Equals(MediaSubType.Avi))
				return true;
			if (guid.Equals(MediaSubType.Asf))
				return true;
			if (guid.Equals(MediaSubType.YUY2))
				return true;
			if (guid.Equals(MediaSubType.Y800))
				return true;
			return false;
		}
		/// <summary>
		/// Maps a subtype GUID to the name used in the format strings; the reverse of
		/// getMediaSubTypeGuid, with "" for anything else.
		/// </summary>
		private string getMediaSubTypeString(System.Guid guid)
		{
			if (guid.Equals(MediaSubType.I420))
				return "I420";
			if (guid.Equals(MediaSubType.IYUV))
				return "IYUV";
			if (guid.Equals(MediaSubType.YUYV))
				return "YUYV";
			if (guid.Equals(MediaSubType.DVSD))
				return "DVSD";
			if (guid.Equals(MediaSubType.RGB1))
				return "RGB1";	
			if (guid.Equals(MediaSubType.RGB4))
				return "RGB4";	
			if (guid.Equals(MediaSubType.RGB8))
				return "RGB8";	
			if (guid.Equals(MediaSubType.RGB565))
				return "RGB565";	
			if (guid.Equals(MediaSubType.RGB555))
				return "RGB555";	
			if (guid.Equals(MediaSubType.RGB24))
				return "RGB24";	
			if (guid.Equals(MediaSubType.RGB32))
				return "RGB32";	
			if (guid.Equals(MediaSubType.Avi))
				return "AVI";	
			if (guid.Equals(MediaSubType.Asf))
				return "ASF";	
			if (guid.Equals(MediaSubType.YUY2))
				return "YUY2";	
			if (guid.Equals(MediaSubType.Y800))
				return "Y800";	
			return "";
		}

		/// <summary>
		/// Matching ignores case because of ToUpper, so "rgb24" maps to RGB24; a null format throws
		/// here. Unmatched names give MediaSubType.NONE, which setStreamConfig treats as "leave
		/// format alone".
		/// </summary>
		private System.Guid getMediaSubTypeGuid(string format)
		{
			format = format.ToUpper();
			if (format == "I420")
				return MediaSubType.I420;
			if (format == "IYUV")
				return MediaSubType.IYUV;
			if (format == "YUYV")
				return MediaSubType.YUYV;
			if (format == "DVSD")
				return MediaSubType.DVSD;
			if (format == "RGB1")
				return MediaSubType.RGB1;
			if (format == "RGB4")
				return MediaSubType.RGB4;
			if (format == "RGB8")
				return MediaSubType.RGB8;
			if (format == "RGB565")		
				return MediaSubType.RGB565;
			if (format == "RGB555")		
				return MediaSubType.RGB555;
			if (format == "RGB24")		
				return MediaSubType.RGB24;
			if (format == "RGB32")		
				return MediaSubType.RGB32;
			if (format == "AVI")
				return MediaSubType.Avi;
			if (format == "ASF")
				return MediaSubType.Asf;
			if (format == "YUY2")
				return MediaSubType.YUY2;
			if (format == "Y800")
				return MediaSubType.Y800;
			return MediaSubType.NONE;
		}

		/// <summary>
		/// CaptureGraphBuilder2以外のインタフェース参照を取得します。
		/// </summary>
		private bool GetInterfaces()
		{
			// Creates every COM object the graph needs without connecting any of them; comObj
			// holds each new object only until it is cast, so the finally block releases just one
			// that failed its cast.
			System.Type comType = null;
			object comObj = null;
			try
			{
				comType = System.Type.GetTypeFromCLSID(DShow.Clsid.FilterGraph);
				if (comType == null)
					throw new NotImplementedException(@"FilterGraph");
				comObj = Activator.CreateInstance( comType );
				graphBuilder = (DShow.IGraphBuilder) comObj;
				comObj = null;
				
				comType = System.Type.GetTypeFromCLSID(DShow.Clsid.CaptureGraphBuilder2);
				if (comType == null)
					throw new NotImplementedException(@"CaptureGraphBuilder2");
				comObj = Activator.CreateInstance( comType );
				captureGraphBuilder = (DShow.ICaptureGraphBuilder2) comObj;
				comObj = null;

				comType = System.Type.GetTypeFromCLSID(DShow.Clsid.video_renderer);	// VMR7 
				if (comType == null)
					throw new NotImplementedException(@"video_renderer");
				comObj = Activator.CreateInstance( comType );
				renderer = (DShow.IBaseFilter) comObj;
				comObj = null;

				if (Replay == false)
				{
					// Applies the requested format to the device before any pins connect, while it
					// can still change; a rate of 0 or less skips both this and the NTSC check.
					if (iFrameRate > 0.0) {
						setStreamConfig(sformat, iFrameRate, iWidth, iHeight);
						getAnalogVideo();
					}

					comType = System.Type.GetTypeFromCLSID(DShow.Clsid.SampleGrabber);
					if (comType == null)
						throw new NotImplementedException(@"SampleGrabber");
					comObj = Activator.CreateInstance( comType );
					sampleGrabber = (DShow.ISampleGrabber) comObj;
					comObj = null;
					
					comType = System.Type.GetTypeFromCLSID(DShow.Clsid.Smart_Tee);
					if (comType == null)
						throw new NotImplementedException(@"Smart_Tee");
					comObj = Activator.CreateInstance( comType );
					TeeFilter = (DShow.IBaseFilter) comObj;
					comObj = null;
					
					comType = System.Type.GetTypeFromCLSID(DShow.Clsid.AVI_Mux);
					if (comType == null)
						throw new NotImplementedException(@"AVI_Mux");
					comObj = Activator.CreateInstance( comType );
					multiplexer = (DShow.IBaseFilter) comObj;
					comObj = null;
					
					comType = System.Type.GetTypeFromCLSID(DShow.Clsid.ColorSpaceConverter);	
					if (comType == null)
						throw new NotImplementedException(@"ColorSpaceConverter");
					comObj = Activator.CreateInstance( comType );
					colorconverter = (DShow.IBaseFilter) comObj;
					comObj = null;
					
					comType = System.Type.GetTypeFromCLSID(DShow.Clsid.Decompressor);	
					if (comType == null)
						throw new NotImplementedException(@"Decompressor");
					comObj = Activator.CreateInstance( comType );
					decompressor = (DShow.IBaseFilter) comObj;
					comObj = null;
					
					comType = System.Type.GetTypeFromCLSID(DShow.Clsid.File_Writer);	
					if (comType == null)
						throw new NotImplementedException(@"File_Writer");
					comObj = Activator.CreateInstance( comType );
					FileWriter = (DShow.IBaseFilter) comObj;
					comObj = null;
					
					// The optional conversion filter and the MPEG-2 encoder fail softly: a missing
					// IAT_Yuv filter is left null and link_filters routes around it, and a missing
					// encoder clears MPEG2available.
					try
					{
						comType = System.Type.GetTypeFromCLSID(DShow.Clsid.IAT_Yuv);
						if (comType != null)
						{
							comObj = Activator.CreateInstance( comType );
							IAT_Yuv = (DShow.IBaseFilter) comObj;
							comObj = null;
						}
						// インストールされてない場合も例外にならないっぽ。
					}catch{IAT_Yuv = null;}

						try
						{
						comType = System.Type.GetTypeFromCLSID(DShow.Clsid.MS_MPEG2_Video_Encoder);	
						if (comType == null)
							throw new NotImplementedException(@"MS_MPEG2_Video_Encoder");
						comObj = Activator.CreateInstance( comType );
						MPEG2encoder = (DShow.IBaseFilter) comObj;
						comObj = null;
						}catch{MPEG2available = false;}
					
					// These casts reuse the same COM objects through other interfaces; grabFilter
					// and sampleGrabber, and also sinkfilter and FileWriter, refer to one object
					// each.
					grabFilter = (IBaseFilter) sampleGrabber;
					sinkfilter = (IFileSinkFilter) FileWriter;
					
					int hr;
					// The grabber only accepts RGB24 video, so RenderStream has to put the color
					// converter (or IAT_Yuv) in front of it; OnCaptureDone relies on this 24-bit
					// layout.
					AMMediaType mt = new AMMediaType();
					mt.majorType = MediaType.Video;
					mt.subType = MediaSubType.RGB24;
					mt.formatType = FormatType.VideoInfo;
					hr = sampleGrabber.SetMediaType(mt);	// フィルタに対して受け入れ可能な形式を伝えます。
					MThrow(hr);
					// Gives the file writer a placeholder name now; link_aviwriter sets the real
					// name before the writer is added to the graph.
					hr = sinkfilter.SetFileName("DUMMY.avi", mt);
					MThrow(hr);
				} else {
					System.IO.FileInfo fi = new System.IO.FileInfo(AVI_file);
					// For replay files that are not .avi, the MPEG-2 splitter and DVD decoder are
					// created so link_filters can add them to the graph.
					if (fi.Extension.ToLower() != ".avi")
					{
						if (MPEG2available == true)	
						{
							try
							{
							comType = System.Type.GetTypeFromCLSID(DShow.Clsid.MS_DVD_Video_Decoder);	
							if (comType == null)
								throw new NotImplementedException(@"MS_DVD_Video_Decoder");
							comObj = Activator.CreateInstance( comType );
							VDVdecoder = (DShow.IBaseFilter) comObj;
							comObj = null;
							
							comType = System.Type.GetTypeFromCLSID(DShow.Clsid.MPEG2_Splitter);	
							if (comType == null)
								throw new NotImplementedException(@"MPEG2_Splitter");
							comObj = Activator.CreateInstance( comType );
							MPEG2splitter = (DShow.IBaseFilter) comObj;
							comObj = null;
							} catch{MPEG2available = false;}
						}
					}
				}
				// The control, window and event interfaces are all queried from the one graph
				// manager object, so they share its lifetime.
				mediaControl = (DShow.IMediaControl)	graphBuilder;		// フィルタグラフをU行させるメソッドを保持するインタフェースの取得
				videoWindow =  (DShow.IVideoWindow)		graphBuilder;		// IVideoWindow： フィルタグラフがビデオ出力するウィンドウの位置と属性を制御するメソッドを保持するインタフェース
				mediaEvent =  (DShow.IMediaEventEx)		graphBuilder;		// filter graphで発生したイベントへのアクセスを与えるインタフェース
				
				return true;
			}
			catch (Exception)
			{
				return false;
			}
			finally {
				release_object(comObj);
			}
		}

		/// <summary>
		/// フィルタグラフを構築します
		/// </summary>
		/// <returns></returns>
		private bool SetupGraph(string AVIfile, bool replay)
		{
			try
			{
				// The capture graph builder has to be bound to this graph before RenderStream or
				// FindInterface can add or find filters in it.
				int hr = captureGraphBuilder.SetFiltergraph(graphBuilder);	
				MThrow(hr);
				return link_filters(AVIfile, replay);
			}
			catch (Exception)
			{
				active = false;
				return false;
			}
		}
		/// <summary>
		/// Live mode builds device → converter → sample grabber → Smart Tee, renders the tee's
		/// preview output, and leaves the tee's capture output free for link_aviwriter. Replay mode
		/// renders the file. The result is true when the last HRESULT is not negative, so an
		/// unsupported replay extension gives false.
		/// </summary>
		private bool link_filters(string AVIfile, bool replay)
		{
			int hr = 0;
			DShow.IPin pin = null;
			DShow.IPin pin2 = null;

			if (replay == false)
			{
				hr = graphBuilder.AddFilter(captureFilter, "#Video Capture" );
				MThrow(hr);
				hr = graphBuilder.AddFilter(grabFilter, "#Sample Grabber" );
				MThrow(hr);
				hr = graphBuilder.AddFilter(TeeFilter, "#Smart Tee" );
				MThrow(hr);
				hr = graphBuilder.AddFilter(colorconverter, "#Color Converter" );
				MThrow(hr);
				hr = graphBuilder.AddFilter(decompressor, "#Decompressor" );
				MThrow(hr);
				hr = graphBuilder.AddFilter(renderer, "#VIDEO renderer" );
				MThrow(hr);
				if (IAT_Yuv != null)
				{
					hr = graphBuilder.AddFilter(IAT_Yuv, "#IAT_Yuv" );
					MThrow(hr);
				}

				// A Y800 device goes through IAT_Yuv when it is installed; otherwise the color
				// converter is tried, and RenderStream inserts any further intermediate filters it
				// needs.
				bool isY800 = subtype_is(captureFilter, MediaSubType.Y800);

				if (isY800 && IAT_Yuv != null) {
					hr = captureGraphBuilder.RenderStream(
						PinCategory.Capture,
						MediaType.Video,
						captureFilter,
						IAT_Yuv,
						grabFilter);
					MThrow(hr);
				} else {
					hr = captureGraphBuilder.RenderStream(
						PinCategory.Capture,
						MediaType.Video,
						captureFilter,
						colorconverter,
						grabFilter);
					MThrow(hr);
				}

				hr = DsUtils.GetPin(grabFilter, PinDirection.Output, 0, out pin);
				MThrow(hr);
				hr = DsUtils.GetPin(TeeFilter, PinDirection.Input, 0, out pin2);
				MThrow(hr);
				hr = graphBuilder.Connect(pin, pin2);	
				MThrow(hr);
				// Output pin 1 of the Smart Tee is its preview pin; Render adds the chain to the
				// video renderer created earlier.
				hr = DsUtils.GetPin(TeeFilter, PinDirection.Output, 1, out pin);
				MThrow(hr);
				hr = graphBuilder.Render(pin);			
				MThrow(hr);
			
				// On success hr becomes 0, and it becomes -1 if the negotiated frame size is
				// outside SetupGraph2's range, so the check at the end reports that as a failure.
				hr =SetupGraph2();
			}else{
				System.IO.FileInfo fi = new System.IO.FileInfo(AVIfile);
				if (fi.Extension.ToLower() == ".avi")
				{
					hr = graphBuilder.AddFilter(renderer, "#VIDEO renderer" );
					MThrow(hr);
					hr = graphBuilder.RenderFile( AVIfile, String.Empty );
					MThrow(hr);
				} else if (fi.Extension.ToLower() == ".mpg" && MPEG2available ==true) {
					// The source filter that is added replaces the captureFilter field, so later
					// capture-filter calls act on this file source.
					hr = graphBuilder.AddSourceFilter(AVIfile,"#MPEG file", out captureFilter);
					MThrow(hr);
					hr = DsUtils.GetPin(captureFilter, PinDirection.Output, 0, out pin);
					MThrow(hr);
					// Files offering the MPEG-1 system stream subtype render with the default
					// filters; other .mpg files get the MPEG-2 splitter and DVD decoder added
					// first so Render can pick them.
					bool isMpeg = subtype_is(captureFilter, MediaSubType.MPEG1System);
					if (isMpeg == false)
					{
						hr = graphBuilder.AddFilter(MPEG2splitter, "#MPEG2 splitter" );
						MThrow(hr);
						hr = graphBuilder.AddFilter(VDVdecoder, "#VDV decoder" );
						MThrow(hr);
						hr = graphBuilder.Render(pin);			
						MThrow(hr);
					}else {
						hr = graphBuilder.AddFilter(renderer, "#VIDEO renderer" );
						MThrow(hr);
						hr = graphBuilder.Render(pin);			
						MThrow(hr);
					}
				}else{
					hr = -1;
				}
				// Leaves the playback graph stopped at the start until AVI_replay_start is called.
				mediaControl.Stop();									// フィルタグラフをU行させるメソッド
			}
			release_object(pin);
			release_object(pin2);
			return (hr >= 0);
		}

		/// <summary>
		/// Checks only output pin 0, stopping at the first enumerated media type whose subtype
		/// matches; an empty enumeration gives false.
		/// </summary>
		private bool subtype_is(DShow.IBaseFilter Filter, System.Guid subtype)
		{
			int hr = 0;
			DShow.IPin pin = null;
			bool result = false;
			DShow.AMMediaType[] mt = new DShow.AMMediaType[1];
			mt[0] = new DShow.AMMediaType();
			hr = DsUtils.GetPin(Filter, PinDirection.Output, 0, out pin);
			MThrow(hr);
			DShow.IEnumMediaTypes mtype;
			hr = pin.EnumMediaTypes(out mtype);
			MThrow(hr);
			int Fetched;
			while (mtype.Next(1, mt, out Fetched) == 0)
			{
				if (mt[0].subType.Equals(subtype))
				{
					result = true;
					break;
				}
			}
			DsUtils.FreeAMMediaType(mt[0]);
			mt[0] = null;
			mt = null;
			release_object(mtype);
			return result;
		}
		/// <summary>
		/// Reads the grabber's negotiated format to set the width, height, pixel size and stride
		/// that OnCaptureDone uses, and sizes frameArray with 64000 bytes of headroom over
		/// ImageSize. Returns -1 without arming the grabber when ImageSize is under 1000 or over
		/// 16000000.
		/// </summary>
		private int SetupGraph2()
		{
			AMMediaType mediaType = new AMMediaType();
			int hr = sampleGrabber.GetConnectedMediaType(mediaType);
			MThrow(hr);

			// Only VIDEOINFOHEADER layouts are read, since the structure below is unmarshalled
			// from formatPtr without further checks.
			if (mediaType.formatType != FormatType.VideoInfo || mediaType.formatPtr == IntPtr.Zero) {
				throw new NotSupportedException("unsupported format");
			}
			videoInfoHeader = (VideoInfoHeader) Marshal.PtrToStructure(mediaType.formatPtr, typeof(VideoInfoHeader));		
			m_videoWidth = videoInfoHeader.BmiHeader.Width;
			m_videoHeight = videoInfoHeader.BmiHeader.Height;
			m_length = videoInfoHeader.BmiHeader.BitCount / 8;
			m_stride = m_videoWidth * m_length;
			
			DsUtils.FreeAMMediaType(mediaType);
			mediaType = null;
			int size = videoInfoHeader.BmiHeader.ImageSize;
			if (size < 1000 || size > 16000000)
				return -1;
			if ((frameArray == null) || (frameArray.Length != size + 64000)) {
				frameArray = new byte[size + 64000];
			}
			// Buffered samples are off because frames arrive through BufferCB; one-shot off keeps
			// frames flowing continuously.
			hr = sampleGrabber.SetBufferSamples(false);
			MThrow(hr);
			hr = sampleGrabber.SetOneShot(false);
			MThrow(hr);
			// nextcap = now makes the first frame after setup eligible for capture straight away.
			nextcap = Environment.TickCount;
			capturedFlag = true;
			return 0;
		}
		/// <summary>
		/// Adds the file writer after the Smart Tee's capture pin (output 0): a .mpg name with an
		/// encoder available goes through the MPEG-2 encoder, and a .avi name goes through the AVI
		/// mux. The graph must be stopped, as AVI_capture does. Other extensions return false after
		/// the writer has already been added.
		/// </summary>
		private bool link_aviwriter(string AVIfile, bool replay)
		{
			if (AVIfile == "" || replay == true)
				return false;

			int hr;
			DShow.IPin pin = null;
			DShow.IPin pin2 = null;

			hr = sinkfilter.SetFileName(AVIfile, null);
			MThrow(hr);
			
			hr = graphBuilder.AddFilter(FileWriter, "#File Writer" );
			MThrow(hr);
			System.IO.FileInfo fi = new System.IO.FileInfo(AVIfile);
			if (fi.Extension.ToLower() == ".mpg" && MPEG2available == true)	
			{
				hr = graphBuilder.AddFilter(MPEG2encoder, "#MJPEG2 Encoder" );
				MThrow(hr);
				hr = DsUtils.GetPin(TeeFilter, PinDirection.Output, 0, out pin);
				MThrow(hr);
				hr = DsUtils.GetPin(MPEG2encoder, PinDirection.Input, 0, out pin2);
				MThrow(hr);
				hr = graphBuilder.Connect(pin, pin2);	
				MThrow(hr);
				hr = DsUtils.GetPin(MPEG2encoder, PinDirection.Output, 0, out pin);
				MThrow(hr);
				hr = DsUtils.GetPin(FileWriter, PinDirection.Input, 0, out pin2);
				MThrow(hr);
				hr = graphBuilder.Connect(pin, pin2);	
				MThrow(hr);
			}else if (fi.Extension.ToLower() == ".avi")
			{
				hr = graphBuilder.AddFilter(multiplexer, "#AVI multiplexer" );
				MThrow(hr);
				hr = DsUtils.GetPin(TeeFilter, PinDirection.Output, 0, out pin);
				MThrow(hr);
				hr = DsUtils.GetPin(multiplexer, PinDirection.Input, 0, out pin2);
				MThrow(hr);
				hr = graphBuilder.Connect(pin, pin2);	
				MThrow(hr);
				hr = DsUtils.GetPin(multiplexer, PinDirection.Output, 0, out pin);
				MThrow(hr);
				hr = DsUtils.GetPin(FileWriter, PinDirection.Input, 0, out pin2);
				MThrow(hr);
				hr = graphBuilder.Connect(pin, pin2);	
				MThrow(hr);
			} else {
				hr = -1;
			}
			release_object(pin);
			release_object(pin2);
			return (hr>=0);
		}
		/// <summary>
		/// Undoes link_aviwriter on the current AVI_file and resets the writer to the placeholder
		/// name. It always disconnects the mux output and writer input first, and then tears down
		/// the tee side chosen by the extension.
		/// </summary>
		private bool unlink_aviwriter()
		{
			int hr;
			DShow.IPin pin = null;
			DShow.IPin pin2 = null;

			System.IO.FileInfo fi = new System.IO.FileInfo(AVI_file);
			hr = DsUtils.GetPin(multiplexer, PinDirection.Output, 0, out pin);
			MThrow(hr);
			hr = DsUtils.GetPin(FileWriter, PinDirection.Input, 0, out pin2);
			MThrow(hr);
			hr = graphBuilder.Disconnect(pin);
			MThrow(hr);
			hr = graphBuilder.Disconnect(pin2);
			MThrow(hr);
			if (fi.Extension.ToLower() == ".avi")
			{
				hr = DsUtils.GetPin(TeeFilter, PinDirection.Output, 0, out pin);
				MThrow(hr);
				hr = DsUtils.GetPin(multiplexer, PinDirection.Input, 0, out pin2);
				MThrow(hr);
				hr = graphBuilder.Disconnect(pin);
				MThrow(hr);
				hr = graphBuilder.Disconnect(pin2);
				MThrow(hr);
				hr = graphBuilder.RemoveFilter(multiplexer);
				MThrow(hr);
			} else if (fi.Extension.ToLower() == ".mpg" && MPEG2available == true)	{
				hr = DsUtils.GetPin(TeeFilter, PinDirection.Output, 0, out pin);
				MThrow(hr);
				hr = DsUtils.GetPin(MPEG2encoder, PinDirection.Input, 0, out pin2);
				MThrow(hr);
				hr = graphBuilder.Disconnect(pin);
				MThrow(hr);
				hr = graphBuilder.Disconnect(pin2);
				MThrow(hr);
				hr = graphBuilder.RemoveFilter(MPEG2encoder);
				MThrow(hr);
			}
			hr = sinkfilter.SetFileName("DUMMY.avi", null);
			MThrow(hr);
			hr = graphBuilder.RemoveFilter(FileWriter);
			MThrow(hr);
			release_object(pin);
			release_object(pin2);
			AVI_file = "";

			return (hr >= 0);
		}
		/// <summary>
		/// キャプチャを切断します。
		/// </summary>
		public bool disconnect()
		{
			if (captureFilter == null)
				return true;
			DShow.IPin pinOut = null;
			DsUtils.GetPin(captureFilter, PinDirection.Output, 0, out pinOut);
			try {
				if (pinOut != null)
					graphBuilder.Disconnect(pinOut);
			}
			catch (Exception) {}
			finally {
				release_object(pinOut);
			}
			return true;
		}

		/// <summary>
		/// キャプチャに再接@します。
		/// </summary>
		public bool connect()
		{
			release_object(captureGraphBuilder);
			System.Type comType = System.Type.GetTypeFromCLSID(DShow.Clsid.CaptureGraphBuilder2);
			object comObj = Activator.CreateInstance( comType );
			if (comType == null)
				throw new NotImplementedException(@"CaptureGraphBuilder2");
			captureGraphBuilder = (DShow.ICaptureGraphBuilder2) comObj;
			return SetupGraph(AVI_file, Replay);
		}
		/// <summary>
		/// Pins can only be rejoined while the graph is stopped, so it is stopped first. Building
		/// leaves the graph paused, so nothing is written until AVI_capture_start(true); removing
		/// the writer resumes preview.
		/// </summary>
		public void AVI_capture(bool build)
		{
			mediaControl.Stop();
			if (build)
			{
				link_aviwriter(AVI_file, Replay);
				mediaControl.Pause();
			}
			else
			{
				unlink_aviwriter();
				mediaControl.Run();
			}
		}
		/// <summary>
		/// Run starts writing to the linked file and marks the recording as active for the
		/// Framecount countdown; Pause halts it and clears the mark.
		/// </summary>
		public void AVI_capture_start(bool ON)
		{
			if (mediaControl != null)
			{
				if (ON)
				{
					captureing = true;
					mediaControl.Run();
				}
				else
				{
					captureing = false;
					mediaControl.Pause();
				}
			}
		}
		/// <summary>
		/// Has an effect only on replay graphs; stopping resets nothing else in this class.
		/// </summary>
		public void AVI_replay_start(bool ON)
		{
			if (mediaControl != null && Replay == true)
			{
				if (ON)
					mediaControl.Run();
				else 
					mediaControl.Stop();
			}
		}
		/// <summary>
		/// 接Tされてるフィルタのリストを取得します。
		/// </summary>
		public string get_filters()
		{
			if(graphBuilder == null)
				return String.Empty;

			int hr, result;
			string filters = "";
			
			DShow.IEnumFilters enumFilters = null;
			hr = graphBuilder.EnumFilters(out enumFilters);
			
			int n;
			System.Guid iCID;
			DShow.IBaseFilter baseFilter = null;
			DShow.FilterInfo info = new FilterInfo();
			DShow.IPin inPin = null;
			DShow.IPin outPin = null;
			
			// The loop ends on the first HRESULT other than S_OK, whether from Next or from a call
			// in the loop body.
			do {
				hr = enumFilters.Next(1, out baseFilter, out n);
				if (hr == 0 && baseFilter != null) {
					hr = baseFilter.GetClassID(out iCID );
					hr = baseFilter.QueryFilterInfo(info);
					hr = DsUtils.GetPin(baseFilter, PinDirection.Input, 0, out inPin );
					if (inPin != null)
						result = inPin.ConnectedTo(out outPin);
					else
						result = -1;
					filters += info.achName + "\t" + iCID.ToString() + ((result == 0) ? "\t @" : "") + "\r\n";
					release_object(inPin);
					if (outPin != null)
						release_object(outPin);
				}
			} while (hr == 0);
			
			info = null;
			baseFilter = null;
			release_object(enumFilters);
			
			return filters;
		}
		#endregion

		#region Aux
		/// <summary>
		/// 指dしたコントロールウィンドウのサイズにビデオウィンドウを合わせます。
		/// </summary>
		private bool SetupVideoWindow()
		{
			try
			{
				
				int hr = videoWindow.put_Owner(monitor.Handle);		// ビデオウィンドウのオ`ナ`ウィンドウを指定
				MThrow(hr);
				hr = videoWindow.put_WindowStyle(WS_CHILD | WS_CLIPCHILDREN);
				MThrow(hr);
				ResizeVideoWindow();
				hr = videoWindow.put_Visible(DsHlp.OATRUE);
				MThrow(hr);
				hr =  videoWindow.put_AutoShow(DsHlp.OATRUE);
				MThrow(hr);
				if (Replay == false) {
					hr = mediaEvent.SetNotifyWindow(this.Handle, DirectShowCapture.WM_GRAPHNOTIFY, IntPtr.Zero);
					MThrow(hr);
					hr = sampleGrabber.SetCallback(this, 1);
					MThrow(hr);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Turns failure HRESULTs (negative values) into exceptions; S_FALSE and other success
		/// codes pass through.
		/// </summary>
		private void MThrow(int hr) {
			if (hr < 0)
				Marshal.ThrowExceptionForHR(hr);
		}
		/// <summary>
		/// ビデオウィンドウのサイズを指dしたコントロールウィンドウに合わせます。
		/// </summary>
		public void ResizeVideoWindow()
		{
			if (videoWindow != null) {
				System.Drawing.Rectangle rc = monitor.ClientRectangle;
				// Right and Bottom of a client rectangle equal its width and height, because it
				// starts at 0,0.
				videoWindow.SetWindowPosition(0, 0, rc.Right, rc.Bottom );
			}
		}
		/// <summary>
		/// キャプチャエリアをサンプルグラバに送ります。
		/// </summary>
		public bool StartGrabber() 
		{
			if (sampleGrabber == null)
				return false;

			updatedFlag = false;
			int size = videoInfoHeader.BmiHeader.ImageSize;
			if (size < 1000 || size > 16000000)
				return false;
			if ((frameArray == null) || (frameArray.Length != size + 64000)) {
				frameArray = new byte[size + 64000];
			}
			int hr = sampleGrabber.SetBufferSamples(false);
			MThrow(hr);
			hr = sampleGrabber.SetOneShot(true);
			MThrow(hr);
			capturedFlag = true;
			return true;
		}
		/// <summary>
		/// 不定Aなメ`セ`ジの受け取りに使われます。
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// Graph notifications are handled here and never passed to the base window procedure.
			if (m.Msg == DirectShowCapture.WM_GRAPHNOTIFY)
			{
				if (mediaEvent != null)
					OnGraphNotify();
				return;
			}
			base.WndProc(ref m);
		}
		#endregion
		#region COM Events
		/// <summary>
		/// 不定Aなイベントを取得します。
		/// </summary>
		public void OnGraphNotify()
		{
			DShow.DsEvCode Code;
			int P1, P2;
			int hr = 0;
			while (hr == 0)
			{
				hr = mediaEvent.GetEvent(out Code, out P1, out P2, 0);
				if (hr < 0)
					return;
				hr = mediaEvent.FreeEventParams(Code, P1, P2);
			}
		}
		#endregion
		
		#region ISampleGrabberCB Members

		int DShow.ISampleGrabberCB.SampleCB(double SampleTime, DShow.IMediaSample pSample)
		{
			// Not used for frames, because SetCallback was given mode 1, which calls BufferCB
			// instead.
			return 0;
		}

		/// <summary>
		/// Runs on the streaming thread for each frame. In order, it counts down a recording,
		/// passes the raw buffer to GetNewFram, and then, if someone listens to CaptureCompleted,
		/// copies at most one frame per Capturetick ms into frameArray for OnCaptureDone.
		/// </summary>
		int DShow.ISampleGrabberCB.BufferCB(double SampleTime, IntPtr pBuffer, int BufferLength)
		{
			if (captureing == true)
			{
				if (Frame_count > 0)
				{
					if ((--Frame_count) == 0)
					{
						AVI_capture_start(false);
						if (AVICompleted != null)
							AVICompleted();
					}
				}
			}
			if (GetNewFram != null)
			{
				GetNewFram(pBuffer, BufferLength);
			}

			if (CaptureCompleted != null)
			{
				// Example: with nextcap 5000 and Capturetick 200, a frame at tick 5010 is taken
				// and nextcap becomes 5200. Because the step adds to the old deadline, it does not
				// drift with late frames.
				if (nextcap-Environment.TickCount <= 0)
				{
					nextcap += capturetick;
					if (capturedFlag == true)
					{
						if (frameArray != null)
						{
							capturedFlag = false;
							// Buffers of 1000 bytes or less, or larger than frameArray, are
							// skipped. capturedFlag is already false by then, so no later frame is
							// copied until OnCaptureDone runs again.
							if (pBuffer != IntPtr.Zero && BufferLength > 1000 && BufferLength <= frameArray.Length) {
								Marshal.Copy(pBuffer, frameArray, 0, BufferLength);
								try {
									// BeginInvoke queues the Bitmap build on this form's thread,
									// so the copy in frameArray is not overwritten while it is
									// being read.
									this.BeginInvoke(new CaptureDone(OnCaptureDone));
								} catch (Exception ex) {
									MessageBox.Show(ex.ToString());
								}
							}
						}
					}
				}
			}
			return 0;
		}
		private delegate void CaptureDone();
		[DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
		private static extern void CopyMemory(IntPtr Destination, IntPtr Source, [MarshalAs(UnmanagedType.U4)] uint Length);
		/// <summary>
		/// Builds an owned Bitmap from the frame in frameArray and passes it to CaptureCompleted.
		/// The finally block always re-arms capturedFlag, so an early return or an exception still
		/// lets the next frame through.
		/// </summary>
		private void OnCaptureDone()
		{
			GCHandle gch = new GCHandle();
			try {
				if (sampleGrabber == null) return;
				// Only widths that are multiples of 4 are accepted, so width * 3 bytes already
				// meets the 4-byte DIB row alignment; sizes outside 32..4096 are skipped.
				if ((m_videoWidth & 0x03) != 0 || m_videoWidth < 32 || m_videoWidth > 4096 || m_videoHeight < 32 || m_videoHeight > 4096) return;

				if (bitmap != null)
					bitmap.Dispose();

				gch = GCHandle.Alloc(frameArray, GCHandleType.Pinned);
				// Bottom-up DIB: the last row in the buffer is the top image row, so start there
				// and use a negative stride. Example: 640x480 RGB24 gives stride 1920, so start
				// offset = 479*1920 = 919680. The address is added on the full pointer width.
				IntPtr ip = (IntPtr) ((long) gch.AddrOfPinnedObject() + (m_videoHeight - 1) * m_stride);
				Bitmap frame = new System.Drawing.Bitmap(m_videoWidth, m_videoHeight, -m_stride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, ip);
				// A copy of its own, since frameArray is unpinned below and refilled by the next frame.
				bitmap = new System.Drawing.Bitmap(frame);
				frame.Dispose();
				updatedFlag = true;
				
				if (CaptureCompleted != null)
				{
					CaptureCompleted(bitmap);
				}
			} catch (Exception) {
			} finally {
				if (gch.IsAllocated)
					gch.Free();
				capturedFlag = true;
			}
		}
		#endregion
		
		/// <summary>
		/// IUnknown参照のRelease
		/// </summary>
		private void release_object(object obj)
		{
			if (obj != null)
			{
				while (Marshal.ReleaseComObject(obj) > 0)
				{
					;
				}
				obj = null;
			}
		}
		/// <summary>
		/// キャプチャのCOMリソースをすべて解放します。
		/// </summary>
		public void CloseInterfaces()
		{
			try {
				if (mediaControl != null) {
					mediaControl.Stop();
					// Gives the streaming threads a moment to finish after Stop before the objects
					// are released.
					Thread.Sleep(100);
					mediaControl = null;
				}
				if (mediaEvent != null) {
					mediaEvent.SetNotifyWindow(IntPtr.Zero, DirectShowCapture.WM_GRAPHNOTIFY, IntPtr.Zero);
					mediaEvent = null;
				}
				if (videoWindow != null) {
					videoWindow.put_Visible(DsHlp.OAFALSE);
					videoWindow.put_Owner(IntPtr.Zero);
					videoWindow = null;
				}
				
				if (grabFilter != null)
					grabFilter = null;
				
				if (sampleGrabber != null) {
					sampleGrabber.SetCallback(null, 0);
					release_object(sampleGrabber);
				}
				
				if (captureFilter != null) {
					captureFilter.Stop();
					release_object(captureFilter);
				}
				
				release_object(renderer);
				release_object(TeeFilter);	
				release_object(multiplexer);	
				release_object(colorconverter);	
				release_object(MPEG2encoder);	
				release_object(VDVdecoder);	
				release_object(IAT_Yuv);
				release_object(MPEG2splitter);	
				release_object(decompressor);	
				release_object(FileWriter);	

				release_object(sinkfilter);	
				
				release_object(captureGraphBuilder);
				
				release_object(graphBuilder);

				if (captureDevices != null) {
					foreach (DsDevice d in captureDevices) {
						d.Dispose();
					}
					captureDevices = null;
				}
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// キャプチャの詳なプロパティ（明るさ、コントラストなど）が表示される仕掛けをつくってます
		/// </summary>
		public void ShowCapPinDialog(ref string vMediaSubType, ref double vFrameRate, ref int vWidth, ref int vHeight)
		{
			if (!stop())	return;
			if (!disconnect()) return;
			DsUtils.ShowCapPinDialog(captureGraphBuilder, captureFilter, this.Handle,
				"ビデオの基本設定");
			Application.DoEvents();
			getStreamConfig(ref vMediaSubType, ref vFrameRate, ref vWidth, ref vHeight);
		}

		/// <summary>
		/// Opens the capture filter's own property pages in a modal OLE frame owned by this form at
		/// 30,30. The CLSID array that GetPages allocates is freed with CoTaskMem in all cases.
		/// </summary>
		public void ShowDetailProperty()
		{
			if (specifyPropertyPages == null) return;
			DsCAUUID caGUID = new DsCAUUID();
			
			try
			{
				int hr = specifyPropertyPages.GetPages(out caGUID);
				if (hr != 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				Object filterObj = specifyPropertyPages;

				hr = OleCreatePropertyFrame(this.Handle, 30, 30, null, 1, ref filterObj, 
					caGUID.cElems, caGUID.pElems, 0, 0, IntPtr.Zero);
			}
			catch (Exception)
			{}
			finally
			{
				if (caGUID.pElems != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(caGUID.pElems);
				}
			}
		}

		[DllImport("olepro32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
		private static extern int OleCreatePropertyFrame(
			IntPtr hwndOwner,
			int x,
			int y,
			String lpszCaption,
			int cObjects,
			[In, MarshalAs(UnmanagedType.Interface)]ref object ppUnk,
			int cPages,
			IntPtr pPageClsID,
			int lcid,
			int dwReserved,
			IntPtr pvReserved);
		
		/// <summary>
		/// Tunerを所持すCaプチャボ`ドの名前を入力します。（e.g カノプ`のボ`ド）
		/// </summary>
		public void ShowTunerPinDialog(string title)
		{
			DsUtils.ShowTunerPinDialog(captureGraphBuilder, captureFilter, this.Handle, title);
		}
		
		/// <summary>
		/// Shows the crossbar dialog of the capture filter, owned by this form, with the given
		/// title.
		/// </summary>
		public void ShowCrossbarDialog(string title)
		{
			DsUtils.ShowCrossbarDialog(captureGraphBuilder, captureFilter, this.Handle, title);
		}
		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DirectShowCapture
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(100, 100);
			this.Name = "DirectShowCapture";
			this.ResumeLayout(false);

		}
		#endregion	
		public bool isActive	{ get { return active; } }
		public bool isUpdated	{ get { return updatedFlag; } set { updatedFlag = value; } }
		/// <summary>
		/// The Bitmap is owned and replaced by this class; see CaptureCompleted.
		/// </summary>
		public Bitmap CapturedBitmap	{ get { return bitmap; } }
		/// <summary>
		/// Asks the graph manager through IMediaPosition, which gives the length in seconds; the
		/// HRESULT is not checked.
		/// </summary>
		public double Duration  // 動画1ma秒
		{
			get 
			{
				((DShow.IMediaPosition)graphBuilder).get_Duration(out duration);
				return duration;
			}
		}
		/// <summary>
		/// Asks the graph manager for the current playback position in seconds.
		/// </summary>
		public double CurrentPosition 	// 黾拗i位置 ma秒
		{
			get 
			{
				((DShow.IMediaPosition)graphBuilder).get_CurrentPosition(out currentposition);
				return currentposition;
			}
		}
		public int Capturetick
		{
			get { return capturetick; }
			set{ capturetick = value; }
		}
		public int videoWidth	{ get { return m_videoWidth; } }
		public int videoHeight	{ get { return m_videoHeight; } }
		/// <summary>
		/// Bytes per pixel as computed in SetupGraph2.
		/// </summary>
		public int length	{ get { return m_length; } }
		public int stride	{ get { return m_stride; } }
	}
}
