/*
 * Lists patient records in an NGUI grid, filtered by three popup lists for blood type, temperature
 * and disease. Start restores saved popup values and then calls refresh. refresh clears the grid
 * and adds one row per matching patient. prepareToSave stores the three popup values under the
 * keys Start reads, so the filter survives a save and load.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class ComputerPuzzle : UIPuzzleBase {
	public UIGrid grid;

	public UIPopupList bloodTypePopup;
	public UIPopupList temperaturePopup;
	public UIPopupList diseasePopup;

	public GameObject patientPrefab;

	public class Patient {
		public Patient (string bloodType, string temperature, string diseaseName, string name, string medicalId)
		{
			this.bloodType = bloodType;
			this.temperature = temperature;
			this.diseaseName = diseaseName;
			this.name = name;
			this.medicalId = medicalId;
		}

		public string bloodType;
		public string temperature;
		public string diseaseName;
		public string name;
		public string medicalId;
	}

	/// <summary>
	/// Temperatures are bare number strings, so refresh must strip any suffix from the temperature
	/// popup value before comparing.
	/// </summary>
	public Patient[] patients = {
		new Patient("AB", "35", "Anemia", "John Smith", "1234"),
		new Patient("O", "36", "Pernicious", "Arthur Brown", "7581"),
		new Patient("A", "37", "Thalassemia", "James Mc'Ray", "8468"),
		new Patient("B", "38", "Polycythemia", "Andy Jackson", "6487"),
		new Patient("B", "38", "Anemia", "Bob Marley", "2188"),
		new Patient("B", "39", "Anemia", "Antony Green", "7348"),
		new Patient("AB", "37", "Leukemia", "Henry Miller", "8231"),
		new Patient("AB", "37", "Pernicious", "Monica Queshire", "9453"),
		new Patient("AB", "37", "Thalassemia", "Adair Monday", "3248"),
		new Patient("AB", "37", "Polycythemia", "Leona Wheelock", "0786"),
		new Patient("A", "37", "Anemia", "Nash Arnold", "6484"),
		new Patient("B", "37", "Anemia", "Dawn Lawson", "2488"),
		new Patient("O", "37", "Anemia", "Cary Sweet", "4314"),
		new Patient("AB", "35", "Anemia", "Elsie Jakeman", "6484"),
		new Patient("AB", "38", "Anemia", "Goodwin Masters", "2135"),
		new Patient("AB", "39", "Anemia", "Sammi Ashley", "3484"),
		new Patient("AB", "40", "Anemia", "Maris Simmons", "7453"),
		new Patient("A", "37", "Pernicious", "Stuard Morse", "3148"),
		new Patient("O", "35", "Thalassemia", "Nick Webster", "3714"),
		new Patient("AB", "40", "Polycythemia", "Martina Dickson", "4588"),
		new Patient("O", "36", "Leukemia", "Grant Herman", "7894"),
	};
	
	public override bool IsComplete { get { return false; } }

	// Use this for initialization
	void Start () {

		// Only the blood type key is checked, since prepareToSave always writes all three keys
		// together.
		if (hasState ("bloodType")) {

			bloodTypePopup.value = getState<string>("bloodType");
			temperaturePopup.value = getState<string>("temperature");
			diseasePopup.value = getState<string>("diseaseName");
		}

		refresh ();
	}

	public void refresh() 
	{	
		// The loop depends on each destroyed row leaving the grid's child list at once; otherwise
		// childCount would never drop.
		while (grid.transform.childCount > 0) {
			NGUITools.Destroy (grid.transform.GetChild (0).gameObject);
		}
		// A popup set to "Any" matches every patient. For temperature, only the text before the
		// first space is compared, so a value such as "37 C" matches patients whose temperature is
		// "37".
		IEnumerable<Patient> filteredPatients = patients.Where (patient => {
			return (bloodTypePopup.value == "Any" || patient.bloodType == bloodTypePopup.value) && 
					(temperaturePopup.value == "Any" || patient.temperature == temperaturePopup.value.Split(new char[]{' '})[0]) &&
					(diseasePopup.value == "Any" || patient.diseaseName == diseasePopup.value);
		});
		int i = 0;
		foreach (Patient patient in filteredPatients) {
			GameObject obj = NGUITools.AddChild (grid.gameObject, patientPrefab);
			// The pre-increment numbers visible rows from 1, giving labels "1.", "2." and so on in
			// filter order.
			obj.transform.Find ("OrderNumber").GetComponent<UILabel> ().text = ++i + ".";
			obj.transform.Find ("Name").GetComponent<UILabel> ().text = patient.name;
			obj.transform.Find ("MedicalID").GetComponent<UILabel> ().text = "#" + patient.medicalId;
		}
		// Lays out the newly added rows, which otherwise keep their default positions.
		grid.Reposition ();
	}

	public override void prepareToSave ()
	{
		saveState ("bloodType", bloodTypePopup.value);
		saveState ("temperature", temperaturePopup.value);
		saveState ("diseaseName", diseasePopup.value);
	}
}
