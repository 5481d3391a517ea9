/*
 * Fills in the contact form and checks the outcome. A full submission must write exactly one JSON
 * line to MessagesFile, matching every field. A form without a message must be refused and leave
 * that file empty. The anonymous switch must clear and disable the contact fields. Touch with a
 * second argument sets a control's value, and pickers are found by their current value ("options:
 * Elogio") and changed to the given one.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalteVan.Tests
{
    public class ContactTests : AppTest
    {
        [Fact]
        public void SendsTheFormToTheServiceAndCloses()
        {
            Touch("Button: Fale Conosco");
            Touch("Entry (Seu nome)", "Ana");
            Touch("Entry (Seu e-mail)", "ana@example.com");
            Touch("Entry (Telefone)", "92999990000");
            Touch("options: Elogio", "Reclamação");
            Touch("options: Ar-Condicionado", "Higiene");
            Touch("Entry ((Opcional))", "131");
            Touch("options: 001 - Centro / Cidade Nova", "002 - Ponta Negra / Centro");
            Touch("Date:", "01/12/2026");
            Touch("Time:", "08:30:00");
            Touch("Editor:", "Van suja.");

            Touch("Button: Enviar");

            WaitFor("== MenuPage ==");
            WaitForAlert("Mensagem enviada");
            // FlAnonimo and FlRetorno are false because their switches were never touched; date
            // and time stay as the typed strings.
            var expected = JObject.FromObject(new
            {
                FlAnonimo = false,
                Nome = "Ana",
                Email = "ana@example.com",
                Telefone = "92999990000",
                FlRetorno = false,
                Tipo = "Reclamação",
                Assunto = "Higiene",
                NumeroVeiculo = "131",
                LinhaDescricao = "002 - Ponta Negra / Centro",
                Data = "01/12/2026",
                Horario = "08:30:00",
                Mensagem = "Van suja.",
            });
            // Each line of the file is one sent message, so Assert.Single proves the form was sent
            // only once; the failure text prints the actual JSON.
            var sent = File.ReadAllLines(MessagesFile).Select(JObject.Parse).ToList();
            Assert.Single(sent);
            Assert.True(JToken.DeepEquals(expected, sent[0]), sent[0].ToString());
        }

        [Fact]
        public void RefusesAnEmptyMessage()
        {
            Touch("Button: Fale Conosco");
            // The type and subject are chosen but the editor stays empty, which alone must block
            // sending.
            Touch("options: Elogio", "Elogio");
            Touch("options: Ar-Condicionado", "Outros");

            Touch("Button: Enviar");

            WaitForAlert("Escolha o tipo e o assunto e digite sua mensagem.");
            WaitFor("== ContactPage ==");
            Assert.Empty(File.ReadAllText(MessagesFile));
        }

        [Fact]
        public void AnonymousSwitchClearsAndDisablesTheContactData()
        {
            Touch("Button: Fale Conosco");
            Touch("Entry (Seu nome)", "Ana");

            // Turning anonymity on must empty the name and phone entries, disable them, and hide
            // the return option.
            Touch("Switch: off");
            var shown = screen.Show();
            Assert.Contains("Entry (Seu nome):  (disabled)", shown);
            Assert.Contains("Entry (Telefone):  (disabled)", shown);
            Assert.DoesNotContain("Desejo retorno da empresa", shown);

            Touch("Switch: on");
            shown = screen.Show();
            // After switching back, the name stays empty, so the typed "Ana" is not restored.
            Assert.Contains("Entry (Seu nome): \n", shown);
            Assert.Contains("Desejo retorno da empresa", shown);
        }
    }
}
