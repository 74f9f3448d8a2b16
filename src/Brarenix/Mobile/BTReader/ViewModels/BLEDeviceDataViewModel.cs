/*
 * Wraps one BleDeviceData record for binding, exposing its fields as read-only properties plus a
 * ServiceFamily label taken from its service UUID. Update merges another view model's record into
 * the held one, and ordering and equality are both handed to the wrapped record.
 */
using System;
using Brarenix.Mobile.Core.Bluetooth;
using Brarenix.Mobile.Core.Services;
using Xamarin.Forms;


namespace Brarenix.Mobile.BTReader.ViewModels
{
	public class BLEDeviceDataViewModel : BaseViewModel, IComparable<BLEDeviceDataViewModel>, IEquatable<BLEDeviceDataViewModel>
	{
		private BleDeviceData data;
		private bool isExecutingCommand;

		private IDialogService DialogService { get; set; }

		public BleDeviceData Data { get => data; set => SetValue(ref data, value); }

		public string Name => data.Name;

		public string Address => data.Address;

		public int RSSI => data.RSSI;

		public DateTime UpdatedAt => data.UpdatedAt;

		public string ServiceFamily
		{
			get
			{
				// Matches against the two configured service UUIDs; any other UUID, including an
				// unknown service, yields an empty string.
				if (data.ServiceUUID == BTReaderSettings.ServiceUUIDs.AxTrax.Service)
					return "AxTrax";
				else if (data.ServiceUUID == BTReaderSettings.ServiceUUIDs.BioAdmin.Service)
					return "Bio";
				else
					return string.Empty;

			}

		}

		public bool IsExecutingCommand
		{
			get => isExecutingCommand;
			set => SetValue(ref isExecutingCommand, value);
		}

		public BLEDeviceDataViewModel(BleDeviceData bleData)
		{
			Data = bleData;
			DialogService = DependencyService.Get<IDialogService>();
		}

		/// <summary>
		/// Merges into the existing Data object instead of replacing it, then calls
		/// OnPropertiesChanged, since Name, RSSI and the other computed properties have no
		/// notifying setters of their own.
		/// </summary>
		public void Update(BLEDeviceDataViewModel vm)
		{
			Data.Update(vm.data);
			OnPropertiesChanged();
		}

		/// <summary>
		/// Sort order comes entirely from BleDeviceData.CompareTo.
		/// </summary>
		public int CompareTo(BLEDeviceDataViewModel other)
		{
			return data.CompareTo(other.data);
		}

		public bool Equals(BLEDeviceDataViewModel other)
		{
			return Data.Equals(other.Data);
		}
	}
}
