/*
 * Copies the device's settings reply into the settings tab. After a one-second pause, the JSON is
 * parsed into dataSetup, which stays on the form, and each key is written to its text box, check
 * box, slider or combo box. The check boxes set here are the ones the button-state update reads to
 * decide whether each ventilation or heating group is active.
 */
using Newtonsoft.Json.Linq;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Velrotor
{
    public partial class FormMain : Form
    {

        public async Task SetUiReglagesAsync(string answer)
        {
            // The wait runs before parsing, so a malformed reply fails the returned task one
            // second after the call.
            await Wait(1000);
            Log.Debug("JSON Reglage reçu : " + answer);

            // Met à jour le dataSetup avec la réponse reçue
            dataSetup = JObject.Parse(answer);

            // Met à jour l'UI avec les réglages reçus

            // Les champs de texte
            textBoxAdresseAmbiance.Text = dataSetup.adresseAmbiance;
            textBoxAdressePrimaire.Text = dataSetup.adressePrimaire;
            textBoxAdresseSecondaire.Text = dataSetup.adresseSecondaire;
            textBoxAdresseAraignee.Text = dataSetup.adresseAraignee;
            textBoxCalibrationAmbiance.Text = dataSetup.calibrationAmbiance;
            textBoxCalibrationPrimaire.Text = dataSetup.calibrationPrimaire;
            textBoxCalibrationSecondaire.Text = dataSetup.calibrationSecondaire;
            textBoxCalubrationAraignee.Text = dataSetup.calibrationAraignee;

            // Les CheckBoxs
            checkVentilation.Checked = dataSetup.useVentilation;
            // These three check boxes gate the mode and state buttons on the next button-state
            // refresh.
            checkChauffageSecondaire.Checked = dataSetup.useChauffageSecondaire;
            checkBoxChauffageCorrecteur.Checked = dataSetup.useChauffageCorrecteur;

            // Les sliders avec valeur
            sliderLed.Value = dataSetup.luminositeLed;
            sliderDelai.Value = dataSetup.delaiReleve;
            sliderSeuilVentilation.Value = dataSetup.seuilVentilation;
            sliderSeuilChauffage.Value = dataSetup.seuilChauffageSecondaire;

            // The labels are refreshed from the values the sliders now hold, so they always match
            // the slider positions.
            txtSliderLed.Text = sliderLed.Value.ToString();
            txtSliderDelai.Text = sliderDelai.Value.ToString();
            txtSliderVentilation.Text = sliderSeuilVentilation.Value.ToString();
            txtSliderChauffage.Text = sliderSeuilChauffage.Value.ToString();

            // Les combobox
            comboBoxModeVentilation.Text = dataSetup.modeVentilation;
            comboBoxModeChauffageSecondaire.Text = dataSetup.modeChauffageSecondaire;
            comboBoxModeChauffageCorrecteur.Text = dataSetup.modeChauffageCorrecteur;

        }

    }
}
